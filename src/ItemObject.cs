/*
 * One item's data as a ScriptableObject: its id, price, weight, prefab and type, with the fields
 * each type reads (weapon settings, food gains, clothes armor). It gives its localized name and
 * description, its armor raised by the player's ArmorUpAbility, a stats text split into
 * description lines, and new FastItems built from it.
 */
using System.Collections.Generic;
using UnityEngine;
using TORVORO.Localization;

[CreateAssetMenu(fileName = "DataItem", menuName = "Item")]
[System.Serializable]
public class ItemObject : ScriptableObject
{
    public int id;
    public string name = "Name item";
    public string info = "Information";

    public int price;
    public Sprite sprite;
    public float weigth;
    public GameObject prefab;
    public TypeItem type;
    public bool combine;

    public int probability = 50;

    public TypeWeapon typeWeapon;
    public WeaponSetting settingWeapon;

    public float addHealth;
    public float addFood;
    public float addWater;

    public TypeClothes typeClothes;
    public int indexClothes;

    public int maxWeight;
    public float armor;

    public Count statusCount = new Count(100, 100);
    public float strengthFactor = 1;

    public string Name
    {
        get
        {
            return LocalizationManager.Localize(name);
        }
    }

    public string Description
    {
        get
        {
            return LocalizationManager.Localize(info);
        }
    }

    public float getArmor()
    {
        // Reads Core.pis, so the boot services must already be registered; armor 50 at 20% gives
        // 60.
        return Core.pis.armorUpAbility.GetValue(armor);
    }

    public List<SimpleDescription> GetDescription()
    {
        List<SimpleDescription> descriptions = new List<SimpleDescription>();
        // Each non-blank line of getInfo becomes one entry, trimmed of the spaces around the food
        // text's line breaks.
        foreach (string line in getInfo().Split('\n'))
        {
            if (line.Trim() != string.Empty)
            {
                descriptions.Add(new SimpleDescription(null, line.Trim()));
            }
        }
        return descriptions;
    }

    public string getInfo()
    {
        string value = string.Empty;
        // Any type other than weapon, food or clothes gives an empty text, so GetDescription
        // returns an empty list; clothes show the raw armor, not getArmor's value.
        switch (type)
        {
            case TypeItem.weapon:
                value = string.Format("Damage: {0} - {1}", settingWeapon.damage.min, settingWeapon.damage.max);
                break;
            case TypeItem.food:
                value = string.Format("Health +: {0} \n Food +: {1} \n Water +: {2}", addHealth, addFood, addWater);
                break;
            case TypeItem.clothes:
                value = string.Format("Armor: {0}", armor);
                break;
        }

        return value;
    }

    public FastItem GetFastItem()
    {
        // Each call makes a new FastItem with a fresh id and a newly drawn status.
        return new FastItem(this);
    }
}
