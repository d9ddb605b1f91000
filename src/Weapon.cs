/*
 * Base for held weapons and bare hands. WeaponManager calls StartWeapon once; UpdateWeapon, Attack
 * and Shoot are empty here for subclasses to override. The item lives on the required
 * ContainerItem, which the property fetches lazily. setting is a per-weapon copy of the item's
 * weapon settings: MinusStatus uses it to wear the item down and AudioAttack uses it to play a
 * shot sound.
 */
using UnityEngine;

[RequireComponent(typeof(ContainerItem))]
[RequireComponent(typeof(Outline))]
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(AudioSource))]
public class Weapon : MonoBehaviour
{
    public FastItem item
    {
        get
        {
            if (containerItem == null)
            {
                containerItem = GetComponent<ContainerItem>();
            }
            return containerItem.item;
        }
        set
        {
            if (containerItem == null)
            {
                containerItem = GetComponent<ContainerItem>();
            }
            containerItem.item = value;
        }
    }
    public Vector3 pos;
    public Quaternion rot;
    public WeaponSetting setting;
    private ContainerItem containerItem;
    protected bool clickBtnAttack;
    protected Player player;
    public bool onAttacked;
    protected AudioSource audioSource;
    protected Rigidbody rd;
    protected Collider col;

    /// <summary>
    /// Editor helpers that store the current local pose in pos and rot and reapply it. StartWeapon
    /// calls LoadTransform to seat the weapon in the hand.
    /// </summary>
    [ContextMenu("Save Transform")]
    public void SaveTransform()
    {
        pos = transform.localPosition;
        rot = transform.localRotation;
    }
    [ContextMenu("Load Transform")]
    public void LoadTransform()
    {
        transform.localPosition = pos;
        transform.localRotation = rot;
    }
    public virtual void StartWeapon(FastItem fitem, Player player)
    {
        this.player = player;
        audioSource = GetComponent<AudioSource>();
        // Bare hands are started with FastItem.none and keep their inspector settings, body and
        // transform.
        if (fitem == FastItem.none) return;
        this.item = fitem;
        this.setting = fitem.GetItem().settingWeapon.Clone();
        player.AnimSetInt("WeaponType", setting.type.GetInt());
        player.AnimSetFloat("SpeedAttack", setting.animSpeed);

        col = GetComponent<BoxCollider>();
        rd = GetComponent<Rigidbody>();
        // Kinematic with no gravity, so the held weapon follows its parent instead of being
        // simulated.
        rd.isKinematic = true;
        rd.useGravity = false;
        LoadTransform();
        transform.localScale = new Vector3(2.540002f, 2.540002f, 2.540002f);
        if (player.typeNetwork == 1) gameObject.layer = 17;
    }
    public virtual void UpdateWeapon()
    {

    }
    public virtual void Attack()
    {

    }

    public virtual void Shoot()
    {

    }
    public void MinusStatus()
    {
        if (player.typeNetwork == 1) return;
        if (item == FastItem.none) return;
        // Items whose status maximum is int.MaxValue never wear.
        if (item.GetItem().statusCount.max == int.MaxValue) return;
        // The wear amount comes from the player's weaponDawn ability applied to statusMinus.
        int minus = Core.pis.weaponDawnAbility.GetValue(setting.statusMinus);
        item.status -= minus;
        if (item.status <= 0)
        {
            ItemObject itemObject = this.item.GetItem();
            if (itemObject == null) return;
            if (GameUI.messageBox != null)
                GameUI.messageBox.Show(TORVORO.Localization.LocalizationManager.Localize("Hud.WeaponBreak", itemObject.Name), itemObject.sprite);
            // A broken item is removed from equipment and the inventory; this method does not
            // destroy the weapon object.
            Core.pis.inventory.DeleteEquipment(this.item);
            Core.pis.inventory.DeleteItem(this.item);
            Core.sound.AudioBreak();
        }

    }
    public void EndAnimationAttack()
    {
        onAttacked = false;
        GetComponent<Collider>().enabled = onAttacked;
        if (col != null) col.enabled = false;
    }
    public void StartAnimationAttack()
    {
        onAttacked = true;
        // The collider is on only between StartAnimationAttack and EndAnimationAttack, which
        // WeaponManager forwards.
        GetComponent<Collider>().enabled = onAttacked;
        if (col != null) col.enabled = true;
        AudioAttack();
    }
    protected void AudioAttack()
    {
        Core.sound.SetOneShotPlay(audioSource, setting.shotAudio);
    }
}
