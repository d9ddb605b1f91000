/*
 * In-game minimap that keeps the list of rooms reached so far and draws each room once. It draws a
 * sized tile per room, an optional icon, tiles for the room's halls and markers for its loot.
 * Every frame it slides the tile container opposite the player, so the player stays at the centre.
 * MapMenu reads the same rooms list to build the full map.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MiniMap : MonoBehaviour {
    public GameObject tile;
    public float offsetTile;
    public Transform containerTile;
    public GameObject TileImage;
    public GameObject LootImage;
    public float offsetRoom = 1f;
    [HideInInspector]
    public List<ProceduralRoom> rooms = new List<ProceduralRoom>();

    // Use this for initialization
    public void Start() {
        // Without a generated level there is nothing to draw, so the minimap hides itself.
        if (Core.proceduralGenerate == null)
            gameObject.SetActive(false);
    }
    public void AddRoom(ProceduralRoom room)
    {
        // A room already in the list is ignored, so repeated calls for the same room draw it only
        // once.
        if (!rooms.Contains(room))
        {
            rooms.Add(room);
            var clone = Instantiate(tile,containerTile);
            // Room size is counted in grid cells. For example, a 4 by 3 leaf with offsetTile 10
            // gives a 40 by 30 tile.
            clone.GetComponent<RectTransform>().sizeDelta = new Vector2(room.leaf.width, room.leaf.height) * offsetTile;
            clone.GetComponent<RectTransform>().localPosition = new Vector2(room.transform.localPosition.x,room.transform.localPosition.z) * offsetRoom;
            if (room.roomSetting.config.spriteOnMap != null)
            {
                GameObject icon = Instantiate(TileImage, clone.transform);
                icon.GetComponent<Image>().sprite = room.roomSetting.config.spriteOnMap;
                icon.transform.localPosition = Vector3.zero;

            }

            foreach (Rectangle hall in room.leaf.halls)
            {
                var hallTile = Instantiate(tile, containerTile);
                hallTile.GetComponent<RectTransform>().sizeDelta = new Vector2(hall.right, hall.bottom)* offsetTile;
                hallTile.GetComponent<RectTransform>().localPosition = new Vector2(hall.GetCenter().x, hall.GetCenter().z) * Core.proceduralGenerate.offsetTile * offsetRoom;
            }
            foreach (Transform item in room.lootObject)
            {
                var lootTile = Instantiate(LootImage, containerTile);
                lootTile.GetComponent<RectTransform>().localPosition = new Vector2(item.position.x, item.position.z) * offsetRoom;
            }
        }
    }
    void Update()
    {
        UpdateBunkerMap();
    }
    void UpdateBunkerMap()
    {
        if (Core.proceduralGenerate == null)
            return;
        Vector2 pos = Core.player.transform.localPosition;
        // The container moves by the negated player position, which keeps the player over its
        // origin.
        containerTile.localPosition = new Vector3(pos.x, Core.player.transform.localPosition.z) * offsetRoom * -1.0f;
    }
    public void Tap() {
        Core.sound.AudioTap();
    }
    public void ShowMap() {
        Tap();
    }
}
