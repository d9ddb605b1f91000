/*
 * Interactable box that registers itself with Core.player every frame while it is within 3 units,
 * and unregisters when it is farther; using it opens the HUD's online view.
 */
using UnityEngine;

public class OnlineBox : MonoBehaviour, IUsable
{
    Outline outline;

    public bool CombineWithOther
    {
        get;
        set;
    }

    public void Start()
    {
        outline = GetComponent<Outline>();
        outline.enabled = false;
    }

    public void Show(bool value)
    {
        // Guards calls that arrive before Start has fetched the outline; the flag is written only
        // when it changes.
        if (outline == null) return;
        if (value != outline.enabled) outline.enabled = value;
    }

    private void Update()
    {
        FindPlayer();
    }

    public void FindPlayer()
    {
        if (Core.player == null) return;
        if ((Core.player.transform.position - transform.position).magnitude <= 3)
        {
            Core.player.AddObjects(gameObject);
        }
        else
        {
            Core.player.RemoveObjects(gameObject);
        }
    }

    public void Use()
    {
        Core.hud.ShowOnline();
    }
}
