/*
 * Count label that writes its text only when the string changes and shows itself whenever new text
 * arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoCount : MonoBehaviour
{
    public Text count;
	private string text;

    public void SetText(string text)
    {
        if(this.text == text)
        {
            return;
        }
        this.text = text;
        count.text = text;
        SetActive(true);
    }

    public void SetActive(bool value)
    {
        // Toggles only on an actual change, avoiding redundant SetActive calls.
        if (gameObject.activeSelf != value)
        {
            gameObject.SetActive(value);
        }
    }
}
