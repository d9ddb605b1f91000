/*
 * Fills a Dropdown's option labels and caption from localization keys, once at Start and again
 * whenever LocalizationManager raises LocalizationChanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORVORO.Localization
{
	[RequireComponent(typeof(Dropdown))]
	public class LocalizedDropdown : MonoBehaviour 
	{

		public string[] LocalizationKeys;

		public void Start()
		{
            Debug.Log("tttttccc");
			Localize();
			LocalizationManager.LocalizationChanged += Localize;
		}

		public void OnDestroy()
		{
			LocalizationManager.LocalizationChanged -= Localize;
		}

		private void Localize()
		{
			Dropdown dropdown = GetComponent<Dropdown>();

			// Key i labels option i, so there must be at least as many options as keys, and the
			// selected index must also be a valid key index for the caption.
			for (int i = 0; i < LocalizationKeys.Length; i++) 
			{
				dropdown.options[i].text = LocalizationManager.Localize(LocalizationKeys[i]);
			}

			dropdown.captionText.text = LocalizationManager.Localize(LocalizationKeys[dropdown.value]);
		}
	}
}
