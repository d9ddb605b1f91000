/*
 * Registers itself as the tutorial hub and makes sure a persistent game manager exists. Each
 * tutorial step then has its own method that freezes time and shows that step's HUD panel, and
 * TutorialHUD's matching Ok handlers hide the panel and set the time scale back to 1.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour
{
    public GameObject gameManager;

    public void Awake()
    {
        Core.tutorial = this;
        // A manager carried over from an earlier scene is reused, so only the first load creates
        // one.
        if (Core.gameManager == null)
        {
            var gm = Instantiate(gameManager, Vector3.zero, Quaternion.identity);
            GameManager.sceneObject = true;
            DontDestroyOnLoad(gm);
        }
    }

    public void StartTutorialHUD()
    {
        Time.timeScale = 0f;
        Core.hud.tutorialHUD.LootObject.SetActive(true);
    }

    public void ClearRoom()
    {
        Time.timeScale = 0f;
        Core.hud.tutorialHUD.ClearRoom.SetActive(true);
    }

    public void KillBoss()
    {
        Time.timeScale = 0f;
        Core.hud.tutorialHUD.KillBoss.SetActive(true);
    }

    public void LeaveBunker()
    {
        Time.timeScale = 0f;
        Core.hud.tutorialHUD.LeaveBunker.SetActive(true);
    }

    public void LevelUp()
    {
        Time.timeScale = 0f;
        Core.hud.tutorialHUD.LevelUp.SetActive(true);
    }

    public void Marauding()
    {
        Time.timeScale = 0f;
        Core.hud.tutorialHUD.Marauding.SetActive(true);
    }
}
