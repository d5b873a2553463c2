using UnityEngine;

/// <summary>
/// Counts real time for the saved timers: once initialized, the timed double money runs down in
/// real seconds (not while stopDoublemoneyDecrease is set, e.g. during a pinata), and once the
/// flash sale is unlocked the time to the next sale, which brings a sale when it runs out.
/// </summary>
public class RealTimeClock : MonoBehaviour
{
    public static bool stopDoublemoneyDecrease;
    static RealTimeClock runner;

    public static void Initialize()
    {
        if (runner != null)
        {
            return;
        }
        var go = new GameObject("RealTimeClock");
        go.hideFlags = HideFlags.HideAndDontSave;
        DontDestroyOnLoad(go);
        runner = go.AddComponent<RealTimeClock>();
    }

    void Update()
    {
        var times = SaveObject.Get<Times>();
        if (!stopDoublemoneyDecrease && times.doubleMoneyTimeLeft > 0)
        {
            times.doubleMoneyTimeLeft = Mathf.Max(0f, times.doubleMoneyTimeLeft - Time.unscaledDeltaTime);
        }
        if (SaveObject.Get<Progress>().flashUnlocked && times.nextSale > 0)
        {
            times.nextSale -= Time.unscaledDeltaTime;
            if (times.nextSale <= 0)
            {
                FlashSale.checkSale();
            }
        }
    }
}
