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
            player = Instantiate(TilePlayer, containerPlayer).transform;
        }
        Vector2 pos = Core.player.transform.localPosition;
        player.localPosition = new Vector3(pos.x, Core.player.transform.localPosition.z) * miniMap.offsetRoom;
        foreach (ProceduralRoom room in miniMap.rooms)
        {
            if (!rooms.Contains(room))
            {
                rooms.Add(room);
                var clone = Instantiate(miniMap.tile, containerRoom);
                clone.GetComponent<RectTransform>().sizeDelta = new Vector2((float)room.leaf.width, (float)room.leaf.height) * miniMap.offsetTile;
                clone.GetComponent<RectTransform>().localPosition = new Vector2(room.transform.localPosition.x, room.transform.localPosition.z) * miniMap.offsetRoom;
                if (room.roomSetting.config.spriteOnMap != null)
                {
                  GameObject sp=  Instantiate(miniMap.TileImage,clone.transform);
                    sp.GetComponent<Image>().sprite = room.roomSetting.config.spriteOnMap;
                    sp.transform.localPosition = Vector3.zero;
                    
                }
                foreach (Rectangle hall in room.leaf.halls)
                {
                    var c1 = Instantiate(miniMap.tile, containerRoom);
                    c1.GetComponent<RectTransform>().sizeDelta = new Vector2((float)hall.right, (float)hall.bottom) * miniMap.offsetTile;
                    c1.GetComponent<RectTransform>().localPosition = new Vector2(hall.GetCenter().x, hall.GetCenter().z) * Core.proceduralGenerate.offsetTile * miniMap.offsetRoom;
                }
                foreach (Transform item in room.lootObject)
                {
                    var c1 = Instantiate(miniMap.LootImage, containerRoom);
                    c1.GetComponent<RectTransform>().localPosition = new Vector2(item.position.x, item.position.z) * miniMap.offsetRoom;
                }
            }
        }
    }

    public void UpdateBunkerMap()
    {
        Core.sound.AudioTap();
        if (Core.proceduralGenerate == null)
            return;
        Vector2 pos = Core.player.transform.localPosition;
        containerTile.localPosition = new Vector3(pos.x, Core.player.transform.localPosition.z) * miniMap.offsetRoom * -1;
    }
}
