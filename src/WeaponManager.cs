/*
 * Chooses which weapon acts for the player: the equipped weaponObj when there is one, otherwise
 * every entry of hand. setChoose swaps the equipped weapon by instantiating the item's prefab
 * under point. Animation attack events, updates and the onAttacked flag are routed the same way.
 */
using UnityEngine;
public class WeaponManager : MonoBehaviour
{
    public Weapon[] hand = new Weapon[2];
    public Weapon weaponObj;
    public Transform point;
    public ParticleSystem blood, other;
    public Transform aimpivot;
    /// <summary>
    /// When nothing is equipped, reading uses only hand[0], while writing sets every hand.
    /// </summary>
    public bool onAttacked
    {
        get
        {
            if (weaponObj == null)
            {
                return hand[0].onAttacked;
            }
            else
            {
                return weaponObj.onAttacked;
            }
        }
        set
        {
            if (weaponObj == null)
            {
                for (int i = 0; i < hand.Length; i++)
                {
                    hand[i].onAttacked = value;
                }
                return;
            }
            weaponObj.onAttacked = value;

        }
    }
    public LayerMask damageMask;
    private Player player;
    void Awake()
    {
        player = GetComponent<Player>();
    }
    // Use this for initialization
    private void Start()
    {
        for (int i = 0; i < hand.Length; i++)
        {
            hand[i].StartWeapon(FastItem.none, player);
        }
        // GetComponentsInChildren includes blood itself, so the root system is recolored along
        // with its children.
        foreach (Transform child in blood.GetComponentsInChildren<Transform>())
        {
            if (child.GetComponent<ParticleSystem>())
            {
                var main = child.GetComponent<ParticleSystem>().main;
                main.startColor = new ParticleSystem.MinMaxGradient(Color.blue);
            }


        }
    }
    public void setChoose(FastItem fitem)
    {
        if (fitem.Equals(FastItem.none))
        {
            if (weaponObj != null)
            {
                Destroy(weaponObj.gameObject);
            }
            // Destroy takes effect at the end of the frame, so weaponObj still refers to the old
            // weapon here and this clears its flag. Afterwards Unity's null check reports it as
            // null, and calls fall back to the hands.
            onAttacked = false;
            player.AnimSetBool("Shoot", false);
            player.AnimSetInt("WeaponType", 0);
            return;
        }
        if (weaponObj != null)
        {
            Destroy(weaponObj.gameObject);
            onAttacked = false;
            player.AnimSetBool("Shoot", false);
            player.AnimSetInt("WeaponType", 0);
        }
        ItemObject itemObject = fitem.GetItem();
        // The prefab is looked up by the item's name and parented to point.
        GameObject obj = Instantiate(Core.inventory.GetPrefab(itemObject.name), point);
        weaponObj = obj.GetComponent<Weapon>();
        weaponObj.StartWeapon(fitem, player);
    }

    void Update()
    {
        // Skipped when typeNetwork is 1. Weapons are updated only in the Attack and Defolt states.
        if (player.typeNetwork == 1) return;
        if (player.PlayerStates == Player.States.Attack ||
            player.PlayerStates == Player.States.Defolt)
        {
            if (weaponObj == null)
            {
                for (int i = 0; i < hand.Length; i++)
                {
                    hand[i].UpdateWeapon();
                }

            }
            else
            {
                weaponObj.UpdateWeapon();
            }


        }

    }

    public void Shoot()
    {
        // Hands have no shooting path; only an equipped weapon can shoot.
        if (weaponObj != null)
        {
            weaponObj.Shoot();
        }
    }
    public void EndAnimationAttack()
    {
        if (weaponObj != null)
        {
            weaponObj.EndAnimationAttack();
        }
        else
        {
            for (int i = 0; i < hand.Length; i++)
            {
                hand[i].EndAnimationAttack();
            }
        }
    }

    public void StartAnimationAttack()
    {
        if (weaponObj != null)
        {
            weaponObj.StartAnimationAttack();
        }
        else
        {

            for (int i = 0; i < hand.Length; i++)
            {
                hand[i].StartAnimationAttack();
            }
        }
    }
}
