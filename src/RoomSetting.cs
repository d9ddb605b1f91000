/*
 * Fills a procedural room according to its RoomConfig and spawns the player if this is the start
 * room. ProceduralGenerteRoom stores the config and room, then runs each enabled step in a fixed
 * order: center objects, random center objects, rotated objects, edge objects, enemies, loot, the
 * end-room object or boss, and finally garbage.
 */
using UnityEngine;
using System.Collections.Generic;
public class RoomSetting : MonoBehaviour
{
    public RoomConfig config;
    public ProceduralRoom proceduralRoom;


    public void ProceduralGenerteRoom(RoomConfig _config, ProceduralRoom _proceduralRoom)
    {
        proceduralRoom = _proceduralRoom;
        config=  _config;
        List<ProceduralGameObject> list = proceduralRoom.leaf.roomContainer.gameObjects;
        // If SpawnObjects returns true for the leaf's stored objects, the method returns at once
        // and none of the config-driven steps run, garbage included.
        if (proceduralRoom.SpawnObjects(list.ToArray())) { return; }

        if (config.centerObject)
        {
            proceduralRoom.GenerateCenterObject(config.centerPref);
        }
        if (config.centerObjects)
        {
            proceduralRoom.GenerateCenterObjects(config.centerPrefs);
        }
        if (config.randomCenterObjects)
        {
            int countPoint = (proceduralRoom.pointsEdge.Count);
            // Counts are a percentage of edge points. For example, 40 edge points and a GetCount()
            // of 25 give (40 / 100) * 25 = 10 objects, truncated toward zero.
            int count = (int)((countPoint / 100f) * config.countProcentCenterObjects.GetCount());
            proceduralRoom.GenerateRandomCenterObject(config.randomCenterPrefs, count);
        }

        if (config.objectOtherRotate)
        {
            proceduralRoom.GenerateCenterObjectOtherRotate(config.otherRotatePrefs);
        }
        if (config.edgeObjects)
        {
            int countPoint = (proceduralRoom.pointsEdge.Count);
            int count = (int)((countPoint / 100f) * config.countProcentEdgeObjects.GetCount());
            proceduralRoom.GenerateRandomEdgeObject(config.edgePrefs, count);
        }
        if (config.withEnemy)
        {
            proceduralRoom.GenerateEnemy();
        }
        if (config.lootObjects)
        {
            int countPoint = (proceduralRoom.pointsEdge.Count);
            int count = (int)((countPoint / 100f) * config.countLootObject.GetCount());
            proceduralRoom.GenerateRandomEdgeObject(config.lootPrefs, count);
        }

        if (config.endRoom)
        {
            if (Core.proceduralGenerate.bossFloor)
            {
                // On a boss floor only the master client spawns the boss; on other floors the end
                // room gets its center prefab.
                if(PhotonNetwork.isMasterClient)
                    proceduralRoom.GenerateEnemy(Core.proceduralGenerate.boss);
            }
            else proceduralRoom.GenerateCenterObject(config.centerPref);
        }
        GenerateGarbage();

    }

    void Start()
    {
        // Needs config to be assigned before Start, either in the inspector or by
        // ProceduralGenerteRoom.
        if (config.startRoom)
        {
            SpwanPlayer(); 
        }
    }

    private void SpwanPlayer()
    {
        // The room center is scaled by 5 to get the player's spawn position.
        Core.gameManager.SpawnPlayer(proceduralRoom.center*5, Quaternion.identity);
    }

    public void GenerateGarbage()
    {
        if (config.garbageObjects)
        {
            int countPoint = (proceduralRoom.pointsEdge.Count);
            int count = (int)((countPoint / 100f) * config.countGarbageObject.GetCount());
            proceduralRoom.GenerateGarbage(config.garbagePrefs, count);
        }
    }
}
