/*
 * An ObjectInventory whose state is kept in the game state, with an optional daily restock. On
 * Start, unless waitStart is set, WaitStart asks the game state to fill this object, registers it
 * in a static list and decides whether items must be generated again. It then records the object
 * back. The static SaveObjects writes every registered object, and OnDestroy removes the object
 * from the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class SevedObjectInventory : ObjectInventory
{
    /// <summary>
    /// Key for the saved state; SetIDObject builds it as build index, underscore and a random
    /// number, e.g. "3_417".
    /// </summary>
    public string idObject;
    [HideInInspector]
    public DateTime timeLast;
    /// <summary>
    /// When true, Start skips WaitStart and leaves calling it to whoever set the flag.
    /// </summary>
    public bool waitStart = false;
    public bool updateTime = false;
    /// <summary>
    /// Shared by all instances; SaveObjects also skips null entries.
    /// </summary>
    public static List<SevedObjectInventory> sevedObjects = new List<SevedObjectInventory>();

    [ContextMenu("Set ID")]
    public  void SetIDObject()
    {
        idObject = SceneManager.GetActiveScene().buildIndex + "_" + UnityEngine.Random.Range(0,1000);
    }

    public override void Start()
    {
        if(!waitStart)
            WaitStart();
        base.Start();    
    }

    public void WaitStart()
    {
        PlayerInformationStatic.gameState.getSevedObjectInventory(this);
        sevedObjects.Add(this);
        //update 
        if (updateTime)
        {
            DateTime dateNow = TimeManager.DataNet;
            Debug.Log("Now :" + dateNow + " Last time: " + timeLast);
            if (timeLast <= dateNow)
            {
                timeLast = dateNow;
                timeLast = timeLast.AddDays(1);
                initGenerate = false;
            }
            else
            {
                initGenerate = true;
            }
        }
        else
            initGenerate = true;              
        // Recorded only after initGenerate and timeLast are settled.
        PlayerInformationStatic.gameState.AddObjectStatic(new ObjectsStatic(this));
    }

    public void OnDestroy()
    {
        sevedObjects.Remove(this);
    }

    public static void SaveObjects()
    {
        if (sevedObjects.Count == 0)
            return;

        foreach (var sevedObject in sevedObjects)
        {
            if(sevedObject == null) continue;
            PlayerInformationStatic.gameState.AddObjectStatic(new ObjectsStatic(sevedObject));
        }
    }
}
