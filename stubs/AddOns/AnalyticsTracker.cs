// Stands in for Unity Analytics' AnalyticsTracker component (sends an analytics event; here it logs it).
namespace UnityEngine.Analytics
{
    public class AnalyticsTracker : MonoBehaviour
    {
        public void TriggerEvent()
        {
            Debug.Log("AnalyticsTracker: event on " + name);
        }
    }
}
