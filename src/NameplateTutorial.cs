/*
 * Highlights an interactable while the player is within minDistance. When used, it switches the
 * listed objects on or off and fires onTrigger.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using TORVORO.Localization;

public class NameplateTutorial : MonoBehaviour, IUsable
{
    public bool once;
    public GameObject[] goToActivate;
    public GameObject[] goToDisable;
    public UnityEvent onTrigger;

    private Outline outline;
    public float minDistance = 3;

    public bool CombineWithOther
    {
        set; get;
    }
    public void Start()
    {
        outline = GetComponent<Outline>();
    }

    public void Show(bool value)
    {
        if (outline == null) { return; }
        if (value != outline.enabled)
            outline.enabled = value;
    }


    public void Use()
    {
        if (!enabled) { return; }
        // A one-shot trigger disables this component, which also stops Update. For that reason it
        // hides its outline and removes itself from the player's list here, because FindPlayer
        // will no longer do it.
        if (once) { enabled = false; Show(false); Core.player.RemoveObjects(gameObject); }
        for (int i = 0; i < goToActivate.Length; i++)
        {
            goToActivate[i].SetActive(true);
        }
        for (int i = 0; i < goToDisable.Length; i++)
        {
            goToDisable[i].SetActive(false);
        }
        onTrigger.Invoke();
    }

    public void Update()
    {
        FindPlayer();
    }

    /// <summary>
    /// Runs every frame. Within range it adds this object to the player's objects and shows the
    /// outline; otherwise it removes the object and hides the outline.
    /// </summary>
    public void FindPlayer()
    {
        if (Core.player == null) { return; }
        if ((Core.player.transform.position - transform.position).magnitude <= minDistance)
        {
            Core.player.AddObjects(gameObject);
            Show(true);
        }
        else
        {
            Core.player.RemoveObjects(gameObject);
            Show(false);
        }
    }
}
