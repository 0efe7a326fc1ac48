// Stand-ins for the outside code that the scripts call and that can't be had: the interstitial ad
// SDK (Heyzap), the studio's ad manager (MyAdvertisementManager, MyGameManagerController) and the
// sky asset's Sky component. No ad is ever fetched or shown: they say on the console what would show.
using UnityEngine;

namespace Heyzap
{
    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        static AdDisplayListener listener;
        static bool available;

        public static void SetDisplayListener(AdDisplayListener displayListener) => listener = displayListener;

        public static void Fetch() => available = true;

        public static bool IsAvailable() => available;

        /// <summary>The blank ad shows and is closed at once.</summary>
        public static void Show()
        {
            if (!available)
                return;
            available = false;
            Debug.Log("Interstitial ad shows (blank stand-in)");
            listener?.Invoke("show", "");
            listener?.Invoke("hide", "");
        }
    }
}

public static class MyAdvertisementManager
{
    public static void OnShowInnerAds(int id) => Debug.Log("Inner ad " + id + " would show (stand-in)");

    public static void OnShowVideoAds() => Debug.Log("Video ad would show (stand-in)");
}

/// <summary>The ad SDK's manager, made once.</summary>
public class MyGameManagerController
{
    static MyGameManagerController instance;

    public static MyGameManagerController GetInstance()
    {
        if (instance == null)
        {
            instance = new MyGameManagerController();
            Debug.Log("Ad SDK manager made (stand-in)");
        }
        return instance;
    }
}

/// <summary>The sky asset's component: day from 6 to 18. The hour that the scene sets goes on with
/// game time, SecondsPerHour a game hour.</summary>
public class Sky : MonoBehaviour
{
    public float Hour = 12;
    public float SecondsPerHour;

    void Update()
    {
        if (SecondsPerHour > 0)
            Hour = (Hour + Time.deltaTime / SecondsPerHour) % 24;
    }

    public bool IsDay => Hour >= 6 && Hour < 18;
    public bool IsNight => !IsDay;
}
