/*
 * Represents one upgradeable ability tile. On Start it registers a click handler and, unless its
 * type is none, binds custom to the matching ability object on Core.pis and writes its level
 * label. A click opens the InfoAbility popup through the AbilitiesMenu found on the HUD, and
 * InfoAbility calls UpdateAbility again after a purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class Ability : MonoBehaviour
{
    public TypeAbility typeAbility;
    public enum TypeAbility
    {
        none,
        healthUp,
        armorUp,
        armorBrokerUp,
        speedUp,
        rollingUp,
        enduranceUp,
        probilityDrop,
        jew,
        weightUp,
        weaponDawn,
        damageRangeUp,
        damageMeleeUp
    }
    public Image image;
    public string nameAbility;
    public string infoAbility;
    public Text count;
    /// <summary>
    /// Filled in Start by GetAbility with the same object as the Core.pis field, so upgrades made
    /// through it change the player's own ability data.
    /// </summary>
    [HideInInspector]
    public CustomAbility custom;
    public void Start()
    {
        // The trigger is added in code, so the prefab needs no EventTrigger of its own.
        EventTrigger trigger = gameObject.AddComponent<EventTrigger>();

        // create a new entry
        EventTrigger.Entry entry = new EventTrigger.Entry();

        // set the type of the new entry
        entry.eventID = EventTriggerType.PointerClick;
        entry.callback.AddListener(delegate (BaseEventData data)
        {
            ClickAbility();
        });
        trigger.triggers.Add(entry);

        if (typeAbility != TypeAbility.none)
        {
            custom = GetAbility(typeAbility);
            UpdateAbility();
        }

    }

    public void ClickAbility()
    {
        Core.sound.AudioTap();
        // Depends on menu[3] of the inventory's MenuGame holding the AbilitiesMenu; reordering
        // that array breaks this lookup.
        Core.hud.inventory.GetComponent<MenuGame>().menu[3].GetComponent<AbilitiesMenu>().ShowInformation(this);
    }

    public void UpdateAbility()
    {
        if (custom == null) return;
        // Shows the current level over the highest index, e.g. GetLengtn() 6 with curent 2 gives
        // "2 / 5".
        count.text = custom.curent + " / " + (custom.GetLengtn() - 1);
    }
    /// <summary>
    /// Maps the enum to the matching Core.pis field. none, or any value not listed, returns a fresh
    /// CustomAbility that is not tied to the player.
    /// </summary>
    CustomAbility GetAbility(TypeAbility type)
    {
        CustomAbility ability = new CustomAbility();
        switch (type)
        {
            case TypeAbility.healthUp:
                ability = Core.pis.healthUpAbility;
                break;
            case TypeAbility.armorUp:
                ability = Core.pis.armorUpAbility;
                break;
            case TypeAbility.armorBrokerUp:
                ability = Core.pis.armorBrokerUpAbility;
                break;
            case TypeAbility.speedUp:
                ability = Core.pis.speedUpAbility;
                break;
            case TypeAbility.rollingUp:
                ability = Core.pis.rollingUpAbility;
                break;
            case TypeAbility.enduranceUp:
                ability = Core.pis.enduranceUpAbility;
                break;
            case TypeAbility.probilityDrop:
                ability = Core.pis.probilityDropUpAbility;
                break;
            case TypeAbility.jew:
                ability = Core.pis.jewAbility;
                break;
            case TypeAbility.weightUp:
                ability = Core.pis.weightUpAbility;
                break;
            case TypeAbility.weaponDawn:
                ability = Core.pis.weaponDawnAbility;
                break;
            case TypeAbility.damageRangeUp:
                ability = Core.pis.damageRandeUpAbility;
                break;
            case TypeAbility.damageMeleeUp:
                ability = Core.pis.damageMeleeeUpAbility;
                break;
        }
        return ability;
    }
}
