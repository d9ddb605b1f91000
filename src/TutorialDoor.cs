/*
 * Toggles a door between passable (trigger collider, Open animation) and blocking (solid collider,
 * Close animation); each call returns early when the door is already in that state, so no trigger
 * fires twice.
 */
using UnityEngine;

public class TutorialDoor : MonoBehaviour
{
    public enum StatusDoor { open, close }

    private Animator anim;
    public StatusDoor curentStatus;
    private Collider col;

    [SerializeField] private float speed = 1f;

    void Start()
    {
        anim = GetComponent<Animator>();
        col = GetComponent<Collider>();
        anim.speed = speed;
        // With curentStatus left at open, this call returns at once and no Open trigger fires.
        Open();
    }

    public void Open()
    {
        if (curentStatus == StatusDoor.open) return;
        curentStatus = StatusDoor.open;
        col.isTrigger = true;
        anim.SetTrigger("Open");
    }

    public void Close()
    {
        if (curentStatus == StatusDoor.close) return;
        curentStatus = StatusDoor.close;
        col.isTrigger = false;
        anim.SetTrigger("Close");
    }
}
