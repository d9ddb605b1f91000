/*
 * Draws a full-screen map from the rooms the MiniMap has already recorded, and centres the view on
 * the player. OnEnable runs both steps each time the menu opens. Only rooms not drawn before get
 * new tiles, so the map catches up with rooms found since the last opening.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TORVORO.Localization;


public class MapMenu : MonoBehaviour {
     MiniMap miniMap;
    public GameObject TilePlayer;
    public Transform containerTile;
    public Transform containerPlayer;
    public Transform containerRoom;
    Transform player;
    /// <summary>
    /// Lists the rooms already drawn here, so reopening the menu does not duplicate their tiles.
    /// </summary>
    List<ProceduralRoom> rooms = new List<ProceduralRoom>();

    public void OnEnable()
    {
        miniMap = Core.hud.miniMap;
        ShowMap();
        UpdateBunkerMap();
    }
    public void ShowMap()
    {
        if (player == null)
        {
            // The player marker is created once and reused on later openings.
            player = Instantiate(TilePlayer, containerPlayer).transform;
        }
        Vector2 pos = Core.player.transform.localPosition;
        // World x and z map to the map's x and y. For example, a player at (10, 0, 5) with
        // offsetRoom 2 puts the marker at (20, 10).
        player.localPosition = new Vector3(pos.x, Core.player.transform.localPosition.z) * miniMap.offsetRoom;
        foreach (ProceduralRoom room in miniMap.rooms)
        {
            if (!rooms.Contains(room))
            {
                rooms.Add(room);
                var clone = Instantiate(miniMap.tile, containerRoom);
                clone.GetComponent<RectTransform>().sizeDelta = new Vector2(room.leaf.width, room.leaf.height) * miniMap.offsetTile;
                clone.GetComponent<RectTransform>().localPosition = new Vector2(room.transform.localPosition.x, room.transform.localPosition.z) * miniMap.offsetRoom;
                if (room.roomSetting.config.spriteOnMap != null)
                {
                  GameObject icon=  Instantiate(miniMap.TileImage,clone.transform);
                    icon.GetComponent<Image>().sprite = room.roomSetting.config.spriteOnMap;
                    icon.transform.localPosition = Vector3.zero;
                    
                }
                foreach (Rectangle hall in room.leaf.halls)
                {
                    var hallTile = Instantiate(miniMap.tile, containerRoom);
                    hallTile.GetComponent<RectTransform>().sizeDelta = new Vector2(hall.right, hall.bottom) * miniMap.offsetTile;
                    // Hall centres are in grid units, so they are scaled by the generator's tile
                    // size before the room scale. Rooms and loot use world positions instead.
                    hallTile.GetComponent<RectTransform>().localPosition = new Vector2(hall.GetCenter().x, hall.GetCenter().z) * Core.proceduralGenerate.offsetTile * miniMap.offsetRoom;
                }
                foreach (Transform item in room.lootObject)
                {
                    var lootTile = Instantiate(miniMap.LootImage, containerRoom);
                    lootTile.GetComponent<RectTransform>().localPosition = new Vector2(item.position.x, item.position.z) * miniMap.offsetRoom;
                }
            }
        }
    }

    public void UpdateBunkerMap()
    {
        // The tap sound plays even when there is no generated level and the method returns early.
        Core.sound.AudioTap();
        if (Core.proceduralGenerate == null)
            return;
        Vector2 pos = Core.player.transform.localPosition;
        // The container is moved by the negated marker position, which keeps the player at the
        // container's origin. For the example above, the container moves to (-20, -10).
        containerTile.localPosition = new Vector3(pos.x, Core.player.transform.localPosition.z) * miniMap.offsetRoom * -1;
    }
}
