// Stand-in of the ad service: it shows no ad, it counts and logs the interstitials it would show.
// The menu makes it once a session, so it lives across scene loads.
using UnityEngine;

public class Ads : MonoBehaviour {
    public int interstitials;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void showInterstitial()
    {
        interstitials++;
        Debug.Log("Ad: interstitial " + interstitials);
    }
}
