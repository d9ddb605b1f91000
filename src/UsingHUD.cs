/*
 * Progress indicator for timed actions. SetUsing places it 3 units above the target on screen and
 * shows it. Update sets the fill to elapsed time divided by timeWait, so 1 s of 4 gives 0.25.
 * StopUsing hides it and resets the fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class UsingHUD : MonoBehaviour {
    public Image usingInfo;
    float timeWait;
    float timeUpdateUsing;

    public void SetUsing(Transform obj, float timeWait)
    {
        this.timeWait = timeWait;
        // The position is computed once and does not follow the object or the camera afterward.
        transform.position = Core.player.mainCamera.WorldToScreenPoint(obj.position + Vector3.up * 3);      
        gameObject.SetActive(true);
    }

    public void Update()
    {
        timeUpdateUsing += Time.deltaTime;
        usingInfo.fillAmount = timeUpdateUsing / timeWait;        
    }

    public void StopUsing()
    {
        gameObject.SetActive(false);
        // Elapsed time is reset only here, so StopUsing must run between uses.
        timeUpdateUsing = 0;
        usingInfo.fillAmount = 0;
    }
}
