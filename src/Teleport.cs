/*
 * A level exit that opens its door when the player is near and sends the player to nameLevel,
 * either directly or through the next-floor menu. While the player stands in its trigger, it
 * registers itself with the local player as a usable object.
 */
using UnityEngine;

public class Teleport : MonoBehaviour, IUsable
{
    public ProceduralDoor door;
    public string nameLevel = string.Empty;
    public bool nextTeleport = false;
    public bool ask = false;
    public bool CombineWithOther { get; set; }
    public void Start()
    {
        // A procedural generator, when present, replaces the inspector value with its next floor.
        if (Core.proceduralGenerate != null)
        {
            nameLevel = Core.proceduralGenerate.nextFloor;
        }
    }
    public void Update()
    {
        if (Core.player == null || door == null)
        {
            return;
        }
        // The door state is set every frame: open within 10 units, closed otherwise.
        float dis = (transform.position - Core.player.transform.position).magnitude;
        if (dis < 10)
        {
            door.Open();
        }
        else
        {
            door.Close();
        }
    }
    public void Show(bool value)
    {
    }
    public void Use()
    {
        if (!ask)
        {
            Core.gameManager.GoToScene(nameLevel);
        } else
        {
            Core.hud.nextFloorMenu.ShowMenu(nameLevel);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Only a Player with typeNetwork 0 counts. With nextTeleport set, entering the trigger
        // acts as using it.
        if (other.tag == "Player" && other.GetComponent<Player>().typeNetwork == 0)
        {
            if (nextTeleport)
            {
                Use();
            }
            if (Core.player != null)
            {
                Core.player.AddObjects(this.gameObject);
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" && other.GetComponent<Player>().typeNetwork == 0)
        {
            Core.player.RemoveObjects(this.gameObject);
        }
    }
}
