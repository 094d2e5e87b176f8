// Stand-in for the analytics service's manager (GAManager): design events are logged.
using UnityEngine;

public class GAManager : MonoBehaviour
{
    public void LogDesignEvent(string eventName)
    {
        Debug.Log("Design event: " + eventName);
    }
}
