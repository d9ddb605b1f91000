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
			Dropdown txt = GetComponent<Dropdown>();

			for (int i = 0; i < LocalizationKeys.Length; i++) 
			{
				txt.options[i].text = LocalizationManager.Localize(LocalizationKeys[i]);
			}

			txt.captionText.text = LocalizationManager.Localize(LocalizationKeys[txt.value]);
		}
	}
}
