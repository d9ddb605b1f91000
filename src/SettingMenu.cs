/*
 * Settings panel. OnEnable fixes the language dropdown to a Chinese caption, replaces the English
 * graphics labels with Chinese ones, and loads the current language, quality level and volumes
 * into the controls. Ok builds a Setting from the controls, applies it and closes the panel. The
 * nested Setting class applies its values to QualitySettings, LocalizationManager and the sound
 * manager, then stores itself as JSON in PlayerPrefs under the key "Setting".
 */
using UnityEngine;
using UnityEngine.UI;
using TORVORO.Localization;
using JsonCore;

public class SettingMenu : MonoBehaviour
{
    public Dropdown language;
    public Dropdown grafic;
    public Slider music, sound;

    public void OnEnable()
    {   
        // The disabled dropdown cannot be changed by the player, but its value is still loaded
        // from LocalizationManager below.
        language.enabled = false;
        language.captionText.text = "简体中文";
        //gra语言问题
        if (grafic.captionText.text == "LOW")
        {
            grafic.captionText.text = "低";
        }
        // Runs each time the panel is enabled; after the first pass there are no English labels
        // left to match. Option order is kept, so indices still match quality levels.
        for (int i = 0; i < grafic.options.Count; i++)
        {
            if (grafic.options[i].text == "LOW")
            {
                grafic.options[i].text = "低";
            }
            if (grafic.options[i].text == "MEDIUM")
            {
                grafic.options[i].text = "中等";
            }
            if (grafic.options[i].text == "HIGH")
            {
                grafic.options[i].text = "高";
            }
        }
        language.value = LocalizationManager.LanguageToInt;
        grafic.value = QualitySettings.GetQualityLevel();
        sound.value = Core.sound.soundVolume;
        music.value = Core.sound.musicVolume;
    }

    public void Ok()
    {
        // Constructor order is language, quality, music, sound, so the music slider comes before
        // the sound slider.
        Setting setting = new Setting(language.value, grafic.value, music.value, sound.value);
        setting.ApplySetting();
        Core.hud.CloseSetting();
    }

    [System.Serializable]
    public class Setting
    {
        public int language;
        public int quality;
        public float music;
        public float sound;

        /// <summary>
        /// Defaults: language 0, the current quality level, music 0.5 and sound 1.
        /// </summary>
        public Setting()
        {
            language = 0;
            quality = QualitySettings.GetQualityLevel();
            music = 0.5f;
            sound = 1;
        }

        public Setting(int _language)
        {
            language = _language;
            quality = QualitySettings.GetQualityLevel();
            music = 0.5f;
            sound = 1;
        }

        public Setting(int _language, int _quality, float _music, float _sound)
        {
            language = _language;
            quality = _quality;
            music = _music;
            sound = _sound;
        }

        /// <summary>
        /// Applies all four values, then saves this object.
        /// </summary>
        public void ApplySetting()
        {
            QualitySettings.SetQualityLevel(quality);
            LocalizationManager.LanguageToInt = language;
            Core.sound.soundVolume = sound;
            Core.sound.musicVolume = music;
            //保存到本地json数据
            JsonController.ClassToJsonStringPlayerPrefs(this, "Setting");
        }
    }
}
