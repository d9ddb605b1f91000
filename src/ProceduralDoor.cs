/*
 * Drives an animated door between open and closed states. On Start a door that is not a loft door
 * registers with the ProceduralRoom on its root object and opens. Open and Close switch the
 * collider between trigger and solid, fire the matching animator trigger, and toggle the
 * blockBullet collider. They act only when the state really changes, which lets Update call them
 * every frame for doors that follow player distance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProceduralDoor : MonoBehaviour
{
    public StatusDoor curentStatus;
    public enum StatusDoor { open, close }

    public bool loftDoor;
    public bool defoltDoor;

    public Collider blockBullet;

    Collider col;

    Animator anim;

    [SerializeField]
    float speed = 1f;

    void Start()
    {
        anim = GetComponent<Animator>();
        col = GetComponent<Collider>();

        anim.speed = speed;

        // Loft doors skip registering with the room and keep their serialized starting state.
        if (!loftDoor)
        {
            transform.root.GetComponent<ProceduralRoom>().AddDoor(this);
            Open();
        }
    }

    public void Open()
    {
        // The status check keeps the animation trigger from firing again each frame when Update
        // keeps calling Open.
        if (curentStatus != StatusDoor.open)
        {
            curentStatus = StatusDoor.open;
            // As a trigger the collider no longer blocks movement, so an open door can be walked
            // through.
            col.isTrigger = true;
            anim.SetTrigger("Open");


            if (blockBullet)
            {
                blockBullet.enabled = true;
            }

        }
    }

    public void Close()
    {
        if (curentStatus != StatusDoor.close)
        {
            curentStatus = StatusDoor.close;
            col.isTrigger = false;
            anim.SetTrigger("Close");


            if (blockBullet)
            {
                blockBullet.enabled = false;
            }

        }
    }

    public void BugDoor()
    {
        anim.SetTrigger("Bug");
    }


    /// <summary>
    /// Plays the open and close animations ten seconds apart without changing curentStatus or the
    /// collider, so the door stays blocking throughout. It must be run as a coroutine.
    /// </summary>
    public IEnumerator FakeOpenDoor()
    {
        anim.SetTrigger("Open");

        yield return new WaitForSeconds(10f);

        anim.SetTrigger("Close");
    }

    public void Update()
    {
        // Doors flagged defoltDoor open while the local player is within 15 units and close once
        // the player is farther away.
        if (defoltDoor && Core.player != null)
        {
            if ((Core.player.transform.position - transform.position).magnitude < 15f)
            {
                Open();
            }
            else
            {
                Close();
            }
        }
    }
}
