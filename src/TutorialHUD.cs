/*
 * Handles the OK buttons of the tutorial panels. Each one plays a tap, hides its panel and sets
 * the time scale back to 1 after TutorialController set it to 0. The name step works differently:
 * an empty entry sounds an alarm and keeps the panel open, otherwise the nickname is stored and
 * the final panel is shown while time stays frozen.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialHUD : MonoBehaviour
{
    public GameObject LootObject;

    public GameObject ClearRoom;

    public GameObject KillBoss;

    public GameObject LeaveBunker;

    public GameObject Marauding;

    public GameObject LevelUp;

    public GameObject InputName;
    public InputField nik;
    public GameObject EndTutorial;

    public void LootObjectOk()
    {
        Core.sound.AudioTap();
        LootObject.SetActive(false);
        Time.timeScale = 1f;
    }

    public void ClearRoomOk()
    {
        Core.sound.AudioTap();
        ClearRoom.SetActive(false);
        Time.timeScale = 1f;
    }

    public void KillBossOk()
    {
        Core.sound.AudioTap();
        KillBoss.SetActive(false);
        Time.timeScale = 1f;
    }

    public void LeaveBunkerOk()
    {
        Core.sound.AudioTap();
        LeaveBunker.SetActive(false);
        Time.timeScale = 1f;
    }

    public void MaraudingOk()
    {
        Core.sound.AudioTap();
        Marauding.SetActive(false);
        Time.timeScale = 1f;
    }

    public void LevelUpOk()
    {
        Core.sound.AudioTap();
        LevelUp.SetActive(false);
        Time.timeScale = 1f;
    }

    public void InputNamelOk()
    {
        if (nik.text == string.Empty)
        {
            Core.sound.AudioAlarm();
            return;
        }

        Core.sound.AudioTap();
        InputName.SetActive(false);
        Core.pis.nickName = nik.text;
        Core.social.SaveData();
        EndTutorial.SetActive(true);
    }

    /// <summary>
    /// Clearing GameUI.endTutorial and resuming time ends the tutorial flow.
    /// </summary>
    public void EndTutorialOk()
    {
        Core.sound.AudioTap();
        EndTutorial.SetActive(false);
        GameUI.endTutorial = false;
        Time.timeScale = 1f;
    }
}
