// The first scene's boot object, built as the Unity player loads it: the GameManager with the services
// that Core points at, their inspector data from Resources/Boot.json applied before Awake, the item
// database with a blank prefab for each item, and the scene list.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class Boot
{
    static readonly Type[] services =
    {
        typeof(GameManager), typeof(PlayerInformationStatic), typeof(PlayerInventory), typeof(SevedObjectInventory),
        typeof(SoundManager), typeof(TORVOROSocialPlatforms), typeof(InventoryScript), typeof(OnlineManager),
        typeof(AssetObjectsRoom)
    };

    public static GameObject Build(string dataFolder)
    {
        Engine.DataFolder = dataFolder;
        JObject data = JObject.Parse(Resources.Load<TextAsset>("Boot").text);

        GameObject boot = new GameObject("GameManager");
        boot.SetActive(false);
        foreach (Type type in services)
        {
            Component component = boot.AddComponent(type);
            if (data[type.Name] != null)
            {
                JsonUtility.FromJsonOverwrite(data[type.Name].ToString(), component);
            }
        }

        List<ItemObject> items = new List<ItemObject>();
        foreach (JToken entry in data["items"])
        {
            ItemObject item = ScriptableObject.CreateInstance<ItemObject>();
            JsonUtility.FromJsonOverwrite(entry.ToString(), item);
            item.prefab = ItemPrefab(item);
            Engine.RegisterPrefab("Items/" + item.name, item.prefab);
            items.Add(item);
        }
        boot.GetComponent<InventoryScript>().allItems = items.ToArray();

        SoundManager sound = boot.GetComponent<SoundManager>();
        sound.audioMusic = Child(boot, "Music").AddComponent<AudioSource>();
        sound.audioSound = Child(boot, "Sound").AddComponent<AudioSource>();
        // The sources start at the volumes the SoundManager holds, as the prefab's do.
        sound.audioMusic.volume = sound._music;
        sound.audioSound.volume = sound._sound;

        List<string> scenes = new List<string>() { "Boot" };
        scenes.AddRange(boot.GetComponent<GameManager>().Scenes);
        Engine.SetScenes(scenes.ToArray());

        boot.SetActive(true);
        return boot;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    // What the code needs on an item's prefab: dropped (InventoryScript.Instantiate, ContainerItem) and,
    // for a weapon, held (WeaponManager takes its Weapon).
    static GameObject ItemPrefab(ItemObject item)
    {
        GameObject prefab = Engine.Prefab(item.name, typeof(Rigidbody), typeof(BoxCollider), typeof(Outline),
            typeof(PhotonView), typeof(ContainerItem));
        if (item.type == TypeItem.weapon)
        {
            prefab.AddComponent(item.typeWeapon == TypeWeapon.melee ? typeof(MeleeWeapon) : typeof(RangedWeapons));
        }
        return prefab;
    }
}
