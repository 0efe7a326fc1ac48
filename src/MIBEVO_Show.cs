using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows interstitial ads, on the first enable if enabled and on a repeating timer, and freezes
/// time and sound while an ad is on screen.
/// </summary>
public class MIBEVO_Show : MonoBehaviour {

	static bool first_time_shown = false;
	public bool show_on_first_run = false;

	public static MIBEVO_Show Instance;

	public bool show_on_timer = false;
	public float timer = 4 * 60f;
	float timer_val;

	void Awake ()
	{
		Instance = this;
		// The listener compares state strings, so a state name that differs in case or spelling
		// falls through silently.
		Heyzap.HZInterstitialAd.AdDisplayListener listener = delegate(string adState, string adTag) {
			if (adState.Equals ("show")) {
				//ad displayed
				PauseOn();
			}

			if (adState.Equals ("hide")) {
				//ad hidden
				PauseOff();
				// Fetch right after a hide so the next ShowNow has an ad ready to go.
				Heyzap.HZInterstitialAd.Fetch ();
			}

			if (adState.Equals ("click")) {
				//ad clicked
			}

			if (adState.Equals ("failed")) {
				//ad displayed, but error loading
			}

			if (adState.Equals ("available")) {
				//ad is available
			}

			if (adState.Equals ("fetch_failed")) {
				//ad attempted to load and failed
			}
			if (adState.Equals ("audio_starting")) {
				//audio started

			}
			if (adState.Equals ("audio_finished")) {
				//audio finished
			}
		};
		Heyzap.HZInterstitialAd.SetDisplayListener (listener);
	}
	
	bool isPause;

	void OnEnable ()
	{
		if (show_on_first_run && !first_time_shown) {
			ShowNow ();
			first_time_shown = true;
		}

		Heyzap.HZInterstitialAd.Fetch ();
	}

	void PauseOn ()
	{
		// If the game was already paused before the ad, remember it so PauseOff restores the pause
		// instead of resuming play.
		if (Time.timeScale == 0) {
			isPause = true;
		}
		Time.timeScale = 0;
		AudioListener.volume = 0;
	}

	void PauseOff ()
	{
		// Resume first, then put the pause back if it existed before the ad showed.
		Time.timeScale = 1;
		if (isPause) {
			Time.timeScale = 0;	
			isPause = false;
		}
		AudioListener.volume = 1;
	}

	// Update is called once per frame
	void Update ()
	{
		if (!show_on_timer) {
			return;
		}
		// timer_val starts at zero, so the first Update with show_on_timer set tries to show an ad
		// at once.
		timer_val -= Time.deltaTime;
		if (timer_val <= 0) {
			ShowNow ();
		}
	}

	public void ShowNow ()
	{
		// Reset the countdown even when no ad is available, so availability is only retried once
		// per interval.
		if (show_on_timer) {
			timer_val = timer;
		}
		if (Heyzap.HZInterstitialAd.IsAvailable ()) {
			//ad is loaded and ready to display
			Heyzap.HZInterstitialAd.Show ();
		}
	}
}
