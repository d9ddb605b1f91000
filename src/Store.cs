/*
 * Plays an intro slideshow in which each StoreMod shows a sprite and a localized caption for its
 * timeAlive seconds. After the last slide the game moves to the tutorial and the music is reset.
 * Holding a pointer down for 3 seconds skips ahead, and skipImage fills up at the pointer position
 * while the hold lasts.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVORO.Localization;
using System.Collections.Generic;
using TORVORO.Tools;
using UnityEngine.EventSystems;

public class Store : MonoBehaviour {
    [System.Serializable]
    public class StoreMod
    {
        public string key;
        public Sprite sprite;
        public float timeAlive = 2;
        public Color color = Color.white;
        public void Show(Image image, Text text)
        {
            image.sprite = sprite;
            text.resizeTextForBestFit = false;
            text.fontSize = 48;
            text.text = key.Localize();
            text.color = color;
        }
    }
    public Image image;
    public Text text;
    public List<StoreMod> storeMods;
    public EventTrigger trigger;
    public AudioMix audioMusic;

    public void Start()
    {
        Core.sound.SetMusic(audioMusic);
        StartCoroutine(MoveSlide());

        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerDown;
        // The EventTrigger raises PointerDown, which starts the skip hold.
        entry.callback.AddListener((data) => { PressDownSkip((PointerEventData)data); });
        trigger.triggers.Add(entry);
    }

    bool skip;
    float timeSkip;
    public Image skipImage;
    System.Collections.IEnumerator MoveSlide()
    {
        for (int i = 0; i < storeMods.Count; i++)
        {
            StoreMod stormod = storeMods[i];
            stormod.Show(image, text);
            yield return new WaitForSeconds(stormod.timeAlive);
        }
        Core.gameManager.GoTutorial();
        Core.sound.SetMusic();
    }

    public void PressDownSkip(PointerEventData data)
    {
        skip = true;
        timeSkip = Time.time+3;
        skipImage.transform.position = data.position;
        // The fill goes from 0 at the press to 1 when the hold ends; 1.5 seconds in, it is 1 - 1.5
        // / 3 = 0.5.
        skipImage.fillAmount = 1 - (timeSkip - Time.time) / 3;
        skipImage.gameObject.SetActive(true);
    }
    /// <summary>
    /// Cancels the hold and hides the fill indicator.
    /// </summary>
    public void PressUpSkip()
    {
        skip = false;
        timeSkip = 0;
        skipImage.gameObject.SetActive(false);
    }

    public void Update()
    {
        if (skip)
        {
            skipImage.fillAmount = 1 - (timeSkip - Time.time) / 3;
            if (timeSkip <= Time.time)
            {
                skip = false;
                // Stopping the slideshow coroutine keeps it from calling GoTutorial a second time.
                StopAllCoroutines();
                Core.gameManager.GoTutorial();
                Core.sound.SetMusic();
            }
        }
    }
}
