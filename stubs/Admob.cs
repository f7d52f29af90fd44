// Stand-in for the ad service, which is not rebuilt here: it shows no ad and records each request
// in Engine.events, so that the host can show it.
using UnityEngine;

public class Admob : MonoBehaviour
{
    public void RequestInterstitial()
    {
        Engine.events.Add("ad: interstitial requested");
    }

    public void RequestRewardBasedVideo()
    {
        Engine.events.Add("ad: rewarded video requested");
    }
}
