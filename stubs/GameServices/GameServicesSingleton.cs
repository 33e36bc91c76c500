// Stand-in for the game-services plug-in wrapper (sign-in, cloud save, achievements, ads; not the real services):
// logs what it is asked; the cloud slot is the file cloud.json in persistentDataPath, answered a frame later.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GameServicesSingleton : Singleton<GameServicesSingleton>
{
	public bool signedIn;
	public bool adShown;
	public int backFlips, frontFlips;
	public List<string> achievements = new List<string>();

	static void Log(string s) { Console.WriteLine("GameServices: " + s); }

	static string CloudPath { get { return Path.Combine(Application.persistentDataPath, "cloud.json"); } }

	// Signs in when signed out and out when signed in; returns the new state.
	public bool AuthorizeOrQuit()
	{
		signedIn = !signedIn;
		Log(signedIn ? "signed in" : "signed out");
		return signedIn;
	}

	public bool isAuthorized() { return signedIn; }

	public void SaveCloudState(string json)
	{
		Log("SaveCloudState " + CloudPath);
		File.WriteAllText(CloudPath, json);
		StartCoroutine(Done(null));
	}

	// The services answer later, as over the network: a frame later the loaded state is handed on and "SaveDone" posted.
	IEnumerator Done(string loaded)
	{
		yield return null;
		if (loaded != null)
			Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefsFromCloud(loaded);
		NotificationCenter.DefaultCenter.PostNotification(this, "SaveDone");
	}

	public void LoadCloudState()
	{
		Log("LoadCloudState " + CloudPath);
		string json = File.Exists(CloudPath) ? File.ReadAllText(CloudPath) : null;
		if (json == null)
			Log("no cloud save");
		StartCoroutine(Done(json));
	}

	public void UnlockAchivement(string id)
	{
		Log("UnlockAchivement " + id);
		if (!achievements.Contains(id)) achievements.Add(id);
	}

	public void FlipsSetup()
	{
		Log("FlipsSetup");
		backFlips = 0;
		frontFlips = 0;
	}

	public void checkBackFlip() { backFlips++; Log("checkBackFlip " + backFlips); }

	public void checkFrontFlip() { frontFlips++; Log("checkFrontFlip " + frontFlips); }

	public void checkTimeAchivements(float inAir, float backWheelie, float inGame)
	{
		Log("checkTimeAchivements air " + inAir + " back wheelie " + backWheelie + " game " + inGame);
	}

	public void showAd(bool show)
	{
		adShown = show;
		Log("showAd " + show);
	}
}
