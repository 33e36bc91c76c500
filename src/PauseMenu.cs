/*
 * The pause and finish screen of the game scenes. The controllers activate it and hand it the
 * run's facts through Init (normal play), InitTournament or InitSplit; it shows them on its labels
 * and switches its parts: resume only while paused, next level only after a normal or split
 * finish, the flip and strawberry counts only when given, the gamepad hints for the gamepad
 * scheme, the replay button once a recording is finished and the thumbnail once one is ready.
 * An unwired label or part is left out.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {
	public UILabel titleLabel;
	public UILabel timeLabel;
	public UILabel levelNameLabel;
	public UILabel levelLabel;
	public UILabel bestTimeLabel;
	public UILabel recordLabel;
	public UILabel secretsLabel;
	public UILabel flipsLabel;
	public UILabel strawberriesLabel;

	public GameObject resumeButton;
	public GameObject nextButton;
	public GameObject newRecord;
	public GameObject statsPanel;
	public GameObject gamepadHints;
	public GameObject replayButton;
	public GameObject thumbnail;
	public GameObject interstitial;

	public string thumbPath;
	bool tournament;

	/// <summary>
	/// True while the interstitial over the menu is open; the controllers then let Escape and the
	/// pad's B close it instead of resuming.
	/// </summary>
	public bool interstitialShowing
	{
		get { return interstitial != null && interstitial.activeSelf; }
	}

	public void CloseInterstitial()
	{
		if (interstitial != null)
			interstitial.SetActive(false);
	}

	public bool isTournament()
	{
		return tournament;
	}

	/// <summary>
	/// The recording's thumbnail file, which may arrive after the menu is open.
	/// </summary>
	public void ThumbGet(string path)
	{
		thumbPath = path;
		Active(thumbnail, path != null);
	}

	/// <summary>
	/// paused: true for the pause menu, false for the finish screen. time is the run's time as
	/// text and currentTime the same in seconds; bestTime is the level's target time and record
	/// the player's stored best (0 for none). secrets is the count still hidden in the level.
	/// stats is {front flips, back flips, strawberries collected, strawberries in the level}, or
	/// null on the finish screen.
	/// </summary>
	public void Init(bool paused, string time, string levelName, int level, float bestTime, float currentTime, int secrets,
	                 int controllSheme, float record, int[] stats, string mThumbPath, bool recordingFinished)
	{
		tournament = false;
		Show(paused, time, levelName, level, currentTime, secrets, controllSheme, record, stats, mThumbPath, recordingFinished);
		SetText(bestTimeLabel, FormatTime(bestTime));
	}

	/// <summary>
	/// As Init, without the level's target time; a tournament run has no next level.
	/// </summary>
	public void InitTournament(bool paused, string time, string levelName, int level, float currentTime, int secrets,
	                           int controllSheme, float record, int[] stats, string mThumbPath, bool recordingFinished)
	{
		tournament = true;
		Show(paused, time, levelName, level, currentTime, secrets, controllSheme, record, stats, mThumbPath, recordingFinished);
		SetText(bestTimeLabel, string.Empty);
		Active(nextButton, false);
	}

	/// <summary>
	/// As Init, for the split-screen race; time is the winning time when the race is over.
	/// </summary>
	public void InitSplit(bool paused, string time, string levelName, int level, float bestTime, float currentTime, int secrets,
	                      int controllSheme, float record, int[] stats, string mThumbPath, bool recordingFinished)
	{
		Init(paused, time, levelName, level, bestTime, currentTime, secrets, controllSheme, record, stats, mThumbPath, recordingFinished);
	}

	void Show(bool paused, string time, string levelName, int level, float currentTime, int secrets,
	          int controllSheme, float record, int[] stats, string mThumbPath, bool recordingFinished)
	{
		SetText(titleLabel, paused ? "Paused" : "Finished");
		SetText(timeLabel, time);
		SetText(levelNameLabel, levelName);
		SetText(levelLabel, "Level " + (level + 1));
		SetText(recordLabel, record > 0 ? FormatTime(record) : "--:--.---");
		SetText(secretsLabel, secrets + string.Empty);

		// The finish is saved before the screen opens, so a new best equals the stored record.
		Active(newRecord, !paused && record > 0 && currentTime <= record);
		Active(resumeButton, paused);
		Active(nextButton, !paused);

		Active(statsPanel, stats != null);
		if (stats != null)
		{
			SetText(flipsLabel, stats[0] + " / " + stats[1]);
			SetText(strawberriesLabel, stats[2] + " / " + stats[3]);
		}

		Active(gamepadHints, controllSheme == GlobalVar.CONTROLL_SHEME_GAMEPAD);
		Active(replayButton, recordingFinished);
		ThumbGet(mThumbPath);
	}

	/// <summary>
	/// Seconds shown like the Timer's label, e.g. 83.4567 as 01:23.456.
	/// </summary>
	static string FormatTime(float t)
	{
		return string.Format("{0:00}:{1:00}.{2:000}", (int)(t / 60), (int)(t % 60), (int)(t * 1000) % 1000);
	}

	static void SetText(UILabel label, string text)
	{
		if (label != null)
			label.text = text;
	}

	static void Active(GameObject go, bool on)
	{
		if (go != null)
			go.SetActive(on);
	}
}
