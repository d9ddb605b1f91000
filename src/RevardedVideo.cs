/*
 * A thing the player uses to watch TV: using it opens the HUD's watch-TV menu, whose button plays
 * a rewarded video through the ads SDK; the video's reward is onRevarded. While the player stands
 * in its trigger, it registers itself with the local player as a usable object, outlined when chosen.
 */
using UnityEngine;
using UnityEngine.Events;

public class RevardedVideo : MonoBehaviour, IUsable
{
    public UnityEvent onRevarded;
    public bool CombineWithOther { get; set; }
    Outline outline;

    public void Start()
    {
        outline = GetComponent<Outline>();
        outline.enabled = false;
    }

    public void Show(bool value)
    {
        if (outline == null) return;
        if (value != outline.enabled) outline.enabled = value;
    }

    public void Use()
    {
        Core.hud.WatchTVMenu(this);
    }

    public void ShowRevardVideo()
    {
        AdsManager.Instance.playVideoAds(gameObject, "Revarded", AdsManager.VIDEO_TYPE_INDEX.VIDEO_INDEX0);
    }

    public void Revarded()
    {
        onRevarded.Invoke();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && other.GetComponent<Player>().typeNetwork == 0 && Core.player != null)
        {
            Core.player.AddObjects(gameObject);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" && other.GetComponent<Player>().typeNetwork == 0 && Core.player != null)
        {
            Core.player.RemoveObjects(gameObject);
        }
    }
}
