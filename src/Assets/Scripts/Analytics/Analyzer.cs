/*
 * Forwards game events and screen views to an AnalyticsService made in Awake: logEvent sends the
 * enum's name first, then label and value, and Dispose ends the session.
 */
using GoogleAnalytics;
using UnityEngine;

public class Analyzer : MonoBehaviour
{
    public enum EventType { EXCEPTION, HIGH_SCORE, DEATH, DEATH_COUNT, FAIL_COUNT }

    AnalyticsService service;

    void Awake()
    {
        service = new AnalyticsService();
    }

    public void logEvent(EventType type, int value, string label)
    {
        service.SendEvent(type.ToString(), label, value);
    }

    public void logScreen(string screenName)
    {
        service.SendScreenView(screenName);
    }

    public void Dispose()
    {
        service.EndSession();
    }
}
