// Stand-in for the game's door to the ad and analytics services, which can't be had here: it
// logs each call and keeps it in Sent, and holds no ad-free or purchase state.
using System.Collections.Generic;
using UnityEngine;

public class IntegrationManager : MonoBehaviour
{
    public static IntegrationManager Instance;
    public readonly List<string> Sent = new List<string>();
    public bool BannerShown = true;
    void Awake()
    {
        Instance = this;
    }
    public void HideBanner()
    {
        // Only a change of state is sent, since Update may call this every frame.
        if (BannerShown)
        {
            BannerShown = false;
            Send("Banner hidden");
        }
    }
    public void ShowAdmobInterstetials()
    {
        Send("Interstitial shown");
    }
    public void UpdateAnalytics(string eventName)
    {
        Send("Analytics: " + eventName);
    }
    public void UpdateAnalytics(string category, string action, string label)
    {
        Send("Analytics: " + category + " / " + action + " / " + label);
    }
    void Send(string call)
    {
        Sent.Add(call);
        Debug.Log(call);
    }
}
