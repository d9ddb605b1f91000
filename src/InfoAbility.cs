/*
 * Popup that shows a selected Ability's sprite, localized name and next upgrade percentage. Each
 * Buy spends one ability point to raise the level, then the popup redraws itself.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVORO.Localization;
public class InfoAbility : MonoBehaviour
{
    public Ability ability;
    public Image image;
    public Text nameAbility;
    public Text infoAbility;
    public GameObject btnBuy;
    public void ShowInformation(Ability ability)
    {
        this.ability = ability;
        image.sprite = ability.image.sprite;
        nameAbility.text = LocalizationManager.Localize(ability.nameAbility);
        if (Core.pis.ability == 0)
        {
            btnBuy.SetActive(false);
        }
        else
        {
            btnBuy.SetActive(true);
        }
        // At the last level (curent equal to GetLengtn() - 1) the buy button stays hidden even
        // when points are available.
        if (ability.custom.curent == ability.custom.GetLengtn() - 1)
        {
            btnBuy.SetActive(false);
            infoAbility.text = "最大";
        }
        else
        {
            infoAbility.text = LocalizationManager.Localize(ability.infoAbility) + " " + ability.custom.GetNextProcent() + "%";
        }
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

    }
    /// <summary>
    /// Checks only the point count; the level cap is kept by ShowInformation hiding btnBuy.
    /// Redrawing afterwards hides the button once the cap or zero points is reached.
    /// </summary>
    public void Buy()
    {
        if (Core.pis.ability > 0)
        {
            Core.sound.AudioTap();
            if (ability.typeAbility != Ability.TypeAbility.none)
            {
                ability.custom.AddAbility();
                ability.UpdateAbility();
                Core.pis.ability--;
                ShowInformation(ability);
            }
        }
        else
        {
            Core.sound.AudioAlarm();
        }

    }
    public void Close()
    {

        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }
}
