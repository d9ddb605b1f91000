/*
 * Map markers for shelters. A shelter with an empty key is always open; otherwise the player's
 * shelter dictionary decides. Clicking an open shelter opens its dialogue unless the player is
 * travelling or already there. SpriteMap picks an open or closed sprite with the same test.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShelterMap : MonoBehaviour
{
    public string shelterName;
    public string scene;
    public int level;
    public Sprite spriteLogo;
    public Sprite spriteBlocked;
    public Sprite spritBg;
    public string key;
    public bool onActive = false;

    public void Start()
    {
        // Unlock state is read once at Start and not refreshed later.
        onActive = GetActive();
    }

    public bool GetActive()
    {
        if (key == string.Empty)
            return true;
        return Core.pis.GetDictionaryShelters(key);
    }

    private void OnMouseDown()
    {
        if (!onActive)
            return;

        // The order matters: locked shelters are silent, and only open ones give the alarm while
        // the player is moving.
        if(MapController.instance.playerMap.running)
        {
            Core.sound.AudioAlarm();
            return;
        }

        if (MapController.instance.playerMap.currentMap == this)
            return;

        // Shelters with no scene name open no dialogue.
        if (scene != string.Empty)
        {
            Core.sound.AudioOpen();
            MapUI.instance.ShowDialogueShelter(this);
        }
    }
}

public class SpriteMap : MonoBehaviour
{
    public Sprite spriteOpen;
    public Sprite spriteClose;
    public ShelterMap map;

    public void Start()
    {
        var sr = GetComponent<SpriteRenderer>();
        if (map.GetActive())
        {
            sr.sprite = spriteOpen;
        }
        else
        {
            sr.sprite = spriteClose;
        }
    }
}
