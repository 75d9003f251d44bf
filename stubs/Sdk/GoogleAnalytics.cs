// Stand-in for the Google Analytics v4 plugin: keeps and prints the events it is given.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    internal readonly List<string> Events = new List<string>();

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        string line = eventCategory + "/" + eventAction + "/" + eventLabel + " = " + value;
        Events.Add(line);
        EngineHost.Out.Say("[analytics] " + line);
    }
}
