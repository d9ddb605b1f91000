/*
 * Pop-up messages: MessageBox spawns Message prefabs, and each one destroys itself after lifeTime
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Message : MonoBehaviour
{
    public Image image;
    public Text text;
    public float lifeTime = 3f;

    public void SetMessage(Sprite sprite, string text)
    {
        this.text.text = text;
        image.sprite = sprite;
        Destroy(gameObject, lifeTime);
    }
}

public class MessageBox : MonoBehaviour
{
    public GameObject messagePref;
    public Transform container;

    public void Show(string text, Sprite srite)
    {
        var message = Instantiate(messagePref, container).GetComponent<Message>();
        message.SetMessage(srite, text);
    }

    public void OnEnable()
    {
        // Registers this box as the global target while enabled.
        GameUI.messageBox = this;
    }

    public void OnDisable()
    {
        // Clears the global only if it still points here, so a box enabled later stays registered.
        if (GameUI.messageBox == this)
        {
            GameUI.messageBox = null;
        }
    }
}
