/*
 * Background music on one AudioSource. SetMusic picks one of the tracks for the ride; TurnOnOff
 * plays the picked clip (or the one the source was set up with) or stops it.
 */
using UnityEngine;

public class MusicController : MonoBehaviour {
	public AudioSource music;
	public AudioClip[] tracks;

	public void SetMusic()
	{
		if (tracks != null && tracks.Length > 0)
			music.clip = tracks[Random.Range(0, tracks.Length)];
	}

	/// <summary>
	/// Turning on while already playing does not restart the track.
	/// </summary>
	public void TurnOnOff(bool on)
	{
		if (on)
		{
			if (!music.isPlaying)
				music.Play();
		}
		else
		{
			music.Stop();
		}
	}
}
