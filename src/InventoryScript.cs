/*
 * Holds the item catalogue as an array of ItemObject entries and answers lookups by index, by
 * name, or by probability range. Name lookups only work after Start has filled itemsByName through
 * GenerateDictionary. The static Instantiate spawns an item's prefab, over Photon when in a room
 * and locally otherwise, then hands the FastItem to the spawned object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InventoryScript : MonoBehaviour {
    public ItemObject[] allItems = new ItemObject[0];
    private Dictionary<string, GameObject> itemsByName = new Dictionary<string, GameObject>();
    /// <summary>
    ///map item names to prefabs;
    /// </summary>
    public void GenerateDictionary()
    {
        foreach (ItemObject item in allItems)
        {
            // Dictionary.Add throws on a repeated key, so two catalogue entries with the same name
            // fail here, and so does a second call to this method.
            itemsByName.Add(item.name, item.prefab);
        }
    }
    public void Start() { 
        // Unity appends "(Clone)" to the names of instantiated objects; removing it keeps this
        // object's name equal to its prefab's.
        name = name.Replace("(Clone)", string.Empty);
        GenerateDictionary();
    }
    public GameObject GetPrefab(string name)
    {
        return  GameManager.GetPrefab(itemsByName, name);
    }
    public GameObject GetPrefab(int id)
    {
        return allItems[id].prefab;
    }
    public GameObject GetRandomPrefab()
    {
        // There are two rolls: a random entry, then a roll of 0–99 against its probability. With
        // probability 25 the prefab is returned for rolls 0–24 and null otherwise, so null is a
        // normal result.
        int probability = Random.Range(0, 100);
        int index = Random.Range(0, allItems.Length);
        if(probability<allItems[index].probability)
            return allItems[index].prefab;
        else
            return null;
    }
    public FastItem GetFastItem(int id) {
        return allItems[id].GetFastItem();
    }
    /// <summary>
    ///get all prefabs by probability 
    /// </summary>
    public List<string> GetPrefabsProbability(BaseInventory.Count probability)
    {
        var items = new List<string>();
        foreach (ItemObject item in allItems)
        {
            if(item.probability<=probability.max && item.probability >= probability.min)
            {
                items.Add(item.name);
            }
        }
        return items;
    }
    /// <summary>
    ///get all ItemsObject by probability 
    /// </summary>
    public List<FastItem> GetFastItemsProbability(BaseInventory.Count probability)
    {
        var items = new List<FastItem>();
        foreach (ItemObject item in allItems)
        {
            if(item.probability <= probability.max && item.probability >= probability.min)
            {
                items.Add(item.GetFastItem());
            }
        }
        return items;
    }
	public List<FastItem> GetFastItemsProbability(BaseInventory.Count probability,TypeItem[] typeItem)
    {
        var items = new List<FastItem>();
		var types = new List<TypeItem>(typeItem);
        foreach (ItemObject item in allItems)
        {
			int dropProbability = Core.pis.probilityDropUpAbility.GetValue(item.probability);
            // The minimum is checked against the weight adjusted by the drop-rate ability, while
            // the maximum is checked against the raw item probability.
            if(item.probability <= probability.max && dropProbability >= probability.min && types.Contains(item.type))
            {
                items.Add(item.GetFastItem());
            }
        }
        return items;
    }
   public  static void Instantiate(FastItem item, Vector3 position, Quaternion rotation) {
        GameObject clone;
        if (PhotonNetwork.inRoom)
        {
             // Photon loads network objects by resource path, so the prefab must exist under an
             // Items resource folder with the same name.
             clone = PhotonNetwork.Instantiate("Items/" + item.GetItem().prefab.name, position, rotation,0);
        }
        else
        {
             clone = Instantiate(item.GetItem().prefab, position, rotation);

        }
        // The spawned prefab must carry both a Rigidbody and a ContainerItem component.
        clone.GetComponent<Rigidbody>().isKinematic= false;
        clone.GetComponent<ContainerItem>().DropItem(item);
    }
}
