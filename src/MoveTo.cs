/*
 * Level exit the player can use. Each frame it registers with the player and shows its outline
 * within 3 units, and otherwise unregisters and hides it. Use loads the scene in nameLevel, which
 * Start replaces with the procedural generator's start level when a generator exists.
 */
using UnityEngine;

public class MoveTo : MonoBehaviour, IUsable
{
    public bool CombineWithOther { get; set; }
    public string nameLevel;
    Outline outline;
    public void Start()
    {
        outline = GetComponent<Outline>();
        if (Core.proceduralGenerate != null)
        {
            nameLevel = Core.proceduralGenerate.nameLevelStart;
        }
        Show(false);
    }

    public void Show(bool value)
    {
        if (outline == null) return;
        // The outline is only toggled when its state actually changes.
        if (value != outline.enabled) outline.enabled = value;
    }

    public void Use()
    {
        Core.gameManager.GoToScene(nameLevel);
    }


    public void Update()
    {
        FindPlayer();
    }

    public void FindPlayer()
    {
        if (Core.player == null) return;
        if ((Core.player.transform.position - transform.position).magnitude <= 3)
        {
            Core.player.AddObjects(this.gameObject);
            Show(true);
        }
        else
        {
            Core.player.RemoveObjects(this.gameObject);
            Show(false);
        }
    }
}
