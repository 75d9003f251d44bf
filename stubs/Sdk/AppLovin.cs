// Stand-in for the AppLovin plugin: a rewarded video is ready a frame after it is requested; a
// shown video sends its reward and hidden events, on a later frame, to the listener object.
using UnityEngine;

public static class AppLovin
{
    static string listener;
    static bool ready;

    static AppLovin()
    {
        EngineHost.Loop.WorldReset += () => { listener = null; ready = false; };
    }

    public static void SetSdkKey(string key) { }

    public static void InitializeSdk() { }

    public static void SetUnityAdListener(string gameObjectName) { listener = gameObjectName; }

    public static void LoadRewardedInterstitial()
    {
        EngineHost.Loop.Later(() =>
        {
            ready = true;
            Send("LOADEDREWARDED");
        });
    }

    public static bool IsIncentInterstitialReady() { return ready; }

    public static void ShowRewardedInterstitial()
    {
        EngineHost.Out.Say("[ads] rewarded video shown");
        ready = false;
        EngineHost.Loop.Later(() =>
        {
            Send("REWARDAPPROVEDINFO");
            Send("HIDDENREWARDED");
        });
    }

    static void Send(string ev)
    {
        GameObject target = listener == null ? null : GameObject.Find(listener);
        if (target != null) target.SendMessage("onAppLovinEventReceived", ev);
    }
}
