/*
 * Lets the local player revive a downed player and keeps an on-screen marker for them. Each frame
 * FindPlayer registers and highlights this object within 5 units, and the marker is placed above
 * the body. Use hands WakeUpPlayer to Core.player.StartUsing along with 10 and this transform.
 */
using UnityEngine;

public class WaitOtherPlayer : MonoBehaviour, IUsable
{
    public bool CombineWithOther { get; set; }

    private Outline outline;
    GameObject needHealth;
    /// <summary>
    /// Minimum gap in pixels between the marker and each screen edge.
    /// </summary>
    private float border = 150.0f;
    void Start()
    {
        outline = GetComponent<Outline>();
        needHealth = Core.hud.otherHealthBar.AddNeedHealth();
    }

    public void Show(bool value)
    {
        if (outline != null)
        {
            outline.enabled = value;
        }
    }

    public void Use()
    {
        Core.player.StartUsing(WakeUpPlayer, 10, transform);
    }
    public void WakeUpPlayer()
    {
        GetComponent<Player>().WakeUp();
    }
    void Update()
    {
        FindPlayer();

      // The marker follows a point 2 units above the player, clamped inside the border. On a
      // 1920-wide screen, an x of 1850 becomes 1770.
      Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position + Vector3.up*2);
        if (screenPos.x > Screen.width - border)
        {
            screenPos.x = Screen.width - border;
        }
        else if (screenPos.x < border)
        {
            screenPos.x = border;
        }
        if (screenPos.y > Screen.height- border)
        {
            screenPos.y = Screen.height- border;
        }
        else if (screenPos.y < border)
        {
            screenPos.y = border;
        }

        needHealth.transform.position = screenPos;
    }
    /// <summary>
    /// Hiding the outline and destroying the HUD marker leaves no stray marker once the object is
    /// gone.
    /// </summary>
    public void OnDestroy()
    {
        Show(false);
        Destroy(needHealth);
    }
    public void FindPlayer()
    {
        if (Core.player != null)
        {
            float distance = (Core.player.transform.position - transform.position).magnitude;

            // Registration and highlighting are refreshed every frame: added within 5 units,
            // removed beyond that.
            if (distance <= 5)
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
}
