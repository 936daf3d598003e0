// Stands in for the Google Analytics service: keeps each hit it receives, in order, and logs it. Nothing is sent.
using System.Collections.Generic;
using UnityEngine;

namespace GoogleAnalytics
{
    public class AnalyticsService
    {
        public readonly List<string> hits = new List<string>();
        public bool sessionEnded;

        public void SendEvent(string action, string label, int value) => Keep("event " + action + " " + value + " " + label);
        public void SendScreenView(string screenName) => Keep("screen " + screenName);
        public void EndSession() { sessionEnded = true; Debug.Log("Analytics: session ended"); }

        void Keep(string hit)
        {
            hits.Add(hit);
            Debug.Log("Analytics: " + hit);
        }
    }
}
