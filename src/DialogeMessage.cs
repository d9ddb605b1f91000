/*
 * Sets a message box's text, then shows or hides the box.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogeMessage : MonoBehaviour
{
	public Text text;

	public void SetMessage(bool value, string message)
	{
		text.text = message;
		gameObject.SetActive(value);
	}
}
