/*
 * Returns a random clip from audio; with an empty list the index is out of range and it throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioContainer : MonoBehaviour
{
	public List<AudioClip> audio;

	public AudioClip GetAudio()
	{
		return audio[Random.Range(0, audio.Count)];
	}
}
