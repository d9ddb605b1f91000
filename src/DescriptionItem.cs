/*
 * Fills an item card's picture and description, either from a sprite and text pair or from a
 * SimpleDescription.
 */
using UnityEngine;
using UnityEngine.UI;

public class DescriptionItem : MonoBehaviour
{
	public Image image;

	public Text text;

	public void SetItem(Sprite sprite, string description)
	{
		image.sprite = sprite;
		text.text = description;
	}

	public void SetItem(SimpleDescription simpleDescription)
	{
		image.sprite = simpleDescription.sprite;
		text.text = simpleDescription.description;
	}
}
