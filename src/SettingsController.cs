/*
 * Backs the settings screen. OnEnable copies the stored music, sfx, handedness and sign-in state
 * into the toggles and labels. Each handler writes its change through StatisticsCollector or
 * GameServicesSingleton, logs a GoogleAnalytics event and updates its label. Cloud save and load
 * show the loading overlay and register for "SaveDone", and SaveDone hides the overlay and
 * restores its default text.
 */
using UnityEngine;

public class SettingsController : MonoBehaviour {

	public UIToggle musicUIToggle;
	public UIToggle sfxUIToggle;
	public UILabel handUILabel;
	public MusicController menuMusic;
	public UILabel gameServiceLabel;
	public GameObject loadingscreen;
	public UILabel loadingText;
	public GameObject[] destroyIos;
	
	public void MusicValueChanged(){
		StatisticsCollector.setMusicEnabled(musicUIToggle.value);
		// The music state is read back from StatisticsCollector rather than from the toggle, so
		// playback follows the stored value.
		menuMusic.TurnOnOff(StatisticsCollector.isMusicEnabled());
	}
	
	public void SaveToCloud(){
		// Save and load both register for the same "SaveDone" notification, so one handler closes
		// the overlay for either.
		NotificationCenter.DefaultCenter.AddObserver(this, "SaveDone");
		loadingText.text = "Saving your progress to cloud...";
		loadingscreen.SetActive(true);
		Singleton<GameServicesSingleton>.Instance.SaveCloudState(Singleton<pelsaNiaPlayerPrefs>.Instance.GetJsonData());
	}
	
	public void SaveDone(){
		// Restores the default text so a later overlay that sets no text of its own shows
		// "Loading...".
		loadingText.text = "Loading...";
		loadingscreen.SetActive(false);
	}
	
	public void LoadFromCloud(){
		NotificationCenter.DefaultCenter.AddObserver(this, "SaveDone");
		loadingText.text = "Loading your progress from cloud...";
		loadingscreen.SetActive(true);
		Singleton<GameServicesSingleton>.Instance.LoadCloudState();
	}
	
	public void SfxValueChanged(){
		StatisticsCollector.setSfXEnabled(sfxUIToggle.value);
	}
	
	public void HandValueChanged(){
		// The returned flag picks the label: true shows the left-handed text, false the
		// right-handed one.
		if(StatisticsCollector.changeLeftHanded()){
			handUILabel.text = GlobalVar.SETTINGS_LEFT_HANDED;
			GoogleAnalytics.LogEvent("Stats","Button", "Left Handed");	
		}
		else{
			handUILabel.text = GlobalVar.SETTINGS_RIGHT_HANDED;
			GoogleAnalytics.LogEvent("Stats","Button", "Right Handed");	
		}		
	}	
	
	public void ResetProgress(){
		GoogleAnalytics.LogEvent("Stats","Button", "Reset progress");	
		StatisticsCollector.resetProgress();
		// After the stored progress is cleared, the controls are set straight to music on, sfx on
		// and right-handed.
		musicUIToggle.value = true;
		sfxUIToggle.value = true;
		handUILabel.text = GlobalVar.SETTINGS_RIGHT_HANDED;
	} 
	
	public void GoToFacebook(){
		GoogleAnalytics.LogEvent("Stats","Button", "Go Facebook");
		Application.OpenURL(GlobalVar.FACEBOOK_PAGE_LINK);
	}
	
	public void GoToTwitter(){
		GoogleAnalytics.LogEvent("Stats","Button", "Go Twitter");
		Application.OpenURL(GlobalVar.TWITTER_PAGE_LINK);
	}
	
	public void GoToGPlus(){
		GoogleAnalytics.LogEvent("Stats","Button", "Go Google plus");
		Application.OpenURL(GlobalVar.GPLUS_PAGE_LINK);
	}
	
	/*****GAME SERVICE BUTTON*********/
	public void GameServiceBtn(){
		// A true result shows "Sign Out", so the button offers the opposite of the current sign-in
		// state.
		if(Singleton<GameServicesSingleton>.Instance.AuthorizeOrQuit()){
			GoogleAnalytics.LogEvent("Stats","Button", "Google play Sing in");
			gameServiceLabel.text = "Sign Out";
		}
		else {
			GoogleAnalytics.LogEvent("Stats","Button", "Google play Sing out");
			gameServiceLabel.text = "Sign In";
		}
	}
	
	public void GoToWebsite(){
		GoogleAnalytics.LogEvent("Stats","Button", "Go Dead Rider website");
		Application.OpenURL(GlobalVar.WEBSITE_PAGE_LINK);
	}
	
	/// <summary>
	/// Runs each time the screen is enabled, so the controls show the stored values rather than
	/// earlier UI state.
	/// </summary>
	void OnEnable() {
		musicUIToggle.value = StatisticsCollector.isMusicEnabled();
		sfxUIToggle.value = StatisticsCollector.isSfxEnabled();
		if(StatisticsCollector.isLeftHanded()){
			handUILabel.text = GlobalVar.SETTINGS_LEFT_HANDED;
		}
		else{
			handUILabel.text = GlobalVar.SETTINGS_RIGHT_HANDED;
		}
		if(Singleton<GameServicesSingleton>.Instance.isAuthorized()){
			gameServiceLabel.text = "Sign Out";
		}
		else {
			gameServiceLabel.text = "Sign In";
		}
		
	}
}
