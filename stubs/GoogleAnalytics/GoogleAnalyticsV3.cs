// Stand-in for the Google Analytics plugin (GoogleAnalyticsV3 and EventHitBuilder). An analytics service is
// not rebuilt here: this plain stand-in writes each hit to the log with Debug.Log.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public void StartSession()
    {
        Debug.Log("Analytics: session started");
    }

    public void StopSession()
    {
        Debug.Log("Analytics: session stopped");
    }

    public void LogScreen(string title)
    {
        Debug.Log("Analytics: screen " + title);
    }

    public void LogEvent(EventHitBuilder builder)
    {
        Debug.Log("Analytics: event " + builder.category + " / " + builder.action);
    }

    public void Dispose()
    {
        Debug.Log("Analytics: tracker disposed");
    }
}

public class EventHitBuilder
{
    internal string category;
    internal string action;

    public EventHitBuilder SetEventCategory(string eventCategory)
    {
        category = eventCategory;
        return this;
    }

    public EventHitBuilder SetEventAction(string eventAction)
    {
        action = eventAction;
        return this;
    }
}
