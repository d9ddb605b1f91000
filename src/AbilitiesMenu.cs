/*
 * Drives a tabbed ability screen. clickType highlights the chosen tab, localizes its header, shows
 * only that tab's panel and closes the info popup. ShowInformation hands a clicked Ability to the
 * InfoAbility popup.
 */
using UnityEngine;
using UnityEngine.UI;
public class AbilitiesMenu : MonoBehaviour
{
    public Text type;
    public Toggle[] types;
    public string[] nameAbilities;
    public GameObject[] typesGO;
    public int curentType;
    public InfoAbility infoAbility;
    public Text countAbility;
    public void Start()
    {
        clickType(0);
        infoAbility.Close();
    }
    public void clickType(int type)
    {
        // The old highlight must be cleared before curentType is overwritten below. types,
        // nameAbilities and typesGO are indexed in parallel, and typesGO needs at least
        // types.Length entries.
        types[curentType].transform.GetChild(0).gameObject.SetActive(false);
        types[type].transform.GetChild(0).gameObject.SetActive(true);
        this.type.text = TORVORO.Localization.LocalizationManager.Localize(nameAbilities[type]);
        for (int i = 0; i < types.Length; i++)
        {
            if (typesGO[i].activeSelf)
            {
                typesGO[i].SetActive(false);
            }
        }
        if (!typesGO[type].activeSelf)
        {
            typesGO[type].SetActive(true);
        }
        curentType = type;
        infoAbility.Close();
    }
    public void ShowInformation(Ability ability)
    {
        infoAbility.ShowInformation(ability);
    }

    public void Tap()
    {
        Core.sound.AudioTap();
    }

}
