// Stands in for the Unity engine's UI components (UnityEngine.UI): their state and events, nothing is drawn or clicked by a device.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public bool resizeTextForBestFit { get; set; }
    }

    public class Image : Graphic
    {
        float fill = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }

    // Whoever stands for the player's tap calls onClick.Invoke().
    public class Button : MonoBehaviour
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : MonoBehaviour
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        bool on;
        ToggleGroup toggleGroup;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleGroup group
        {
            get { return toggleGroup; }
            set
            {
                if (toggleGroup != null) toggleGroup.toggles.Remove(this);
                toggleGroup = value;
                if (toggleGroup == null) return;
                if (!toggleGroup.toggles.Contains(this)) toggleGroup.toggles.Add(this);
                if (on) toggleGroup.TurnOthersOff(this);
            }
        }

        // A change raises onValueChanged; turning one on in a group turns the group's others off.
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                // Turning off the one toggle that is on in a group always works here, leaving the
                // group with none on; Unity's ToggleGroup keeps it on unless allowSwitchOff is
                // set.
                on = value;
                if (on && toggleGroup != null) toggleGroup.TurnOthersOff(this);
                onValueChanged.Invoke(on);
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal List<Toggle> toggles = new List<Toggle>();

        internal void TurnOthersOff(Toggle keep)
        {
            foreach (Toggle t in toggles.ToArray())
            {
                if (t != keep && t != null) t.isOn = false;
            }
        }
    }

    public class Slider : MonoBehaviour
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        float current;

        /// <summary>
        /// Changing minValue or maxValue does not re-clamp the current value, unlike Unity, which
        /// sets the value again within the new range.
        /// </summary>
        public float minValue { get; set; } = 0f;
        public float maxValue { get; set; } = 1f;
        public SliderEvent onValueChanged = new SliderEvent();

        // Kept within minValue..maxValue; a change raises onValueChanged.
        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(current);
            }
        }
    }

    public class InputField : MonoBehaviour
    {
        public string text { get; set; } = "";
        public bool readOnly { get; set; }
    }

    public class Dropdown : MonoBehaviour
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public Sprite image;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        int current;

        public Text captionText;
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();

        // Kept within the options; a change shows the chosen option's text in captionText and raises onValueChanged.
        public int value
        {
            get { return current; }
            set
            {
                int v = Mathf.Clamp(value, 0, Mathf.Max(0, options.Count - 1));
                if (v == current) return;
                current = v;
                if (captionText != null && current < options.Count) captionText.text = options[current].text;
                onValueChanged.Invoke(current);
            }
        }
    }
}
