/*
 * On each enable, sets volume 0.3 and plays a random container clip, or mutes the source when
 * GameParametrs.ISEFFECT is false.
 */
using UnityEngine;

public class AudioEffectManager : MonoBehaviour
{
	public AudioContainer container;

	public AudioSource source;

	private void OnEnable()
	{
		source.volume = 0.3f;
		if (GameParametrs.ISEFFECT)
		{
			source.mute = false;
			source.clip = container.GetAudio();
			source.Play();
		}
		else
		{
			source.mute = true;
		}
	}
}
