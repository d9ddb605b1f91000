/*
 * Reacts to something entering the trigger by showing the goToActivate objects, hiding the
 * goToDisable objects and then raising onTrigger.
 */
using UnityEngine;
using UnityEngine.Events;

public class TutorialActivator : MonoBehaviour
{
    public bool once;
    public GameObject[] goToActivate;
    public GameObject[] goToDisable;
    public UnityEvent onTrigger;

    private void OnTriggerEnter(Collider other)
    {
        // Unity sends trigger messages even to disabled components, so this check is what makes
        // once stop later entries.
        if (!enabled)
        {
            return;
        }
        if (once)
        {
            enabled = false;
        }
        for (int i = 0; i < goToActivate.Length; i++)
        {
            goToActivate[i].SetActive(true);
        }
        for (int i = 0; i < goToDisable.Length; i++)
        {
            goToDisable[i].SetActive(false);
        }
        onTrigger.Invoke();
    }
}
