// Stand-in for the Everyplay screen-recording SDK (not the SDK): logs what it is asked, keeps the
// recording/paused state and fires its events.
using System;
using UnityEngine;

public static class Everyplay
{
	public delegate void RecordingStartedDelegate();
	public delegate void RecordingStoppedDelegate();
	public delegate void ThumbnailReadyAtFilePathDelegate(string filePath);
	public delegate void ReadyForRecordingDelegate(bool enabled);

	public static event RecordingStartedDelegate RecordingStarted;
	public static event RecordingStoppedDelegate RecordingStopped;
	public static event ThumbnailReadyAtFilePathDelegate ThumbnailReadyAtFilePath;
#pragma warning disable CS0067 // the stand-in never reports a change of readiness
	public static event ReadyForRecordingDelegate ReadyForRecording;
#pragma warning restore CS0067

	static bool recording, paused;

	static void Log(string s) { Console.WriteLine("Everyplay: " + s); }

	/// <summary>
	/// Always true here, whereas the SDK answers by whether the device supports recording.
	/// </summary>
	public static bool IsRecordingSupported() { return true; }
	public static bool IsRecording() { return recording; }
	public static bool IsPaused() { return paused; }

	public static void StartRecording()
	{
		Log("StartRecording");
		if (recording) return;
		recording = true;
		paused = false;
		if (RecordingStarted != null) RecordingStarted();
	}

	public static void StopRecording()
	{
		Log("StopRecording");
		if (!recording) return;
		recording = false;
		paused = false;
		if (RecordingStopped != null) RecordingStopped();
		if (ThumbnailReadyAtFilePath != null) ThumbnailReadyAtFilePath(Application.persistentDataPath + "/thumbnail.png");
	}

	public static void PauseRecording()
	{
		Log("PauseRecording");
		if (recording) paused = true;
	}

	public static void ResumeRecording()
	{
		Log("ResumeRecording");
		paused = false;
	}

	/// <summary>
	/// This only logs, whereas the SDK opens a player for the last recording.
	/// </summary>
	public static void PlayLastRecording() { Log("PlayLastRecording"); }
	public static void SetMetadata(string key, object value) { Log("SetMetadata " + key + " = " + value); }
	public static void SetDisableSingleCoreDevices(bool disable) { Log("SetDisableSingleCoreDevices " + disable); }
	public static void SetMaxRecordingMinutesLength(int minutes) { Log("SetMaxRecordingMinutesLength " + minutes); }
}
