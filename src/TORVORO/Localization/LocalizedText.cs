/*
 * Sets a Text component from one localization key and refreshes it whenever LocalizationManager
 * raises LocalizationChanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORVORO.Localization
{
    [RequireComponent(typeof(Text))]
    public class LocalizedText : MonoBehaviour
    {

        public string LocalizationKey;

        public void Start()
        {
            Localize();
            LocalizationManager.LocalizationChanged += Localize;
        }

        /// <summary>
        /// On first activation this runs before Start, so the text is set twice; later re-enables
        /// refresh it again.
        /// </summary>
        public void OnEnable()
        {
            Localize();
        }

        public void OnDestroy()
        {
            LocalizationManager.LocalizationChanged -= Localize;
        }

        private void Localize()
        {
            Text txt = GetComponent<Text>();
            txt.text = LocalizationManager.Localize(LocalizationKey);
        }
    }
}
