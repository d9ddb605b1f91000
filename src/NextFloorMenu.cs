/*
 * Confirmation menu for changing floor: it hides the HUD while shown and restores it before
 * loading the stored scene.
 */
using UnityEngine;

public class NextFloorMenu : MonoBehaviour
{
    string level;

    public void ShowMenu(string level)
    {
        gameObject.SetActive(true);
        Core.hud.HUD.SetActive(false);
        this.level = level;
    }

    public void Move()
    {
        // Exit runs first so the HUD is visible again before the scene change is requested.
        Exit();
        Core.gameManager.GoToScene(level);
    }

    public void Exit()
    {
        gameObject.SetActive(false);
        Core.hud.HUD.SetActive(true);
    }
}
