// Stand-in for the Kongregate SDK (KongregateAPI): stats are recorded, not sent; analytics events go
// nowhere; the notification count is whatever the host sets.
using System.Collections.Generic;

public class KongregateAPI
{
    static KongregateAPI api;

    public readonly KongregateStats Stats = new KongregateStats();
    public readonly KongregateServices Services = new KongregateServices();
    public readonly KongregateAnalytics Analytics = new KongregateAnalytics();

    public static KongregateAPI GetAPI()
    {
        if (api == null) api = new KongregateAPI();
        return api;
    }
}

public class KongregateStats
{
    /// <summary>Host side: every submission, in order.</summary>
    public readonly List<KeyValuePair<string, long>> submitted = new List<KeyValuePair<string, long>>();

    public void Submit(string statName, long value) { submitted.Add(new KeyValuePair<string, long>(statName, value)); }
}

public class KongregateServices
{
    /// <summary>Host side: the player's unread notifications.</summary>
    public int notificationCount;

    public int GetNotificationCount() { return notificationCount; }
}

public class KongregateAnalytics
{
    public void AddEvent(string name, Dictionary<string, object> fields) { }
}
