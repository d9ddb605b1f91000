/*
 * Lets a scene run on its own by creating a persistent game manager when none exists, then applies
 * the god-mode setting.
 */
using UnityEngine;

public class TestRoom : MonoBehaviour {

    public GameObject gameManager;
    public bool godMode;
    void Awake()
    {
        if (Core.gameManager == null)
        {
            GameObject obj = Instantiate(gameManager, Vector3.zero, Quaternion.identity);
            GameManager.sceneObject = true;
            DontDestroyOnLoad(obj);
        }
    }

    public void Start()
    {
        Core.pis.isGod = godMode;
    }
}
