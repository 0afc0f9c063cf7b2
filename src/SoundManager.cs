using UnityEngine;

/// <summary>
/// Plays effects on its own source at the effects volume, or a clip on a given source.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public AudioSource audioSource;

	void Awake()
	{
		if (audioSource == null)
			audioSource = gameObject.AddComponent<AudioSource>();
	}

	public void PlaySound(AudioClip clip)
	{
		PlaySound(clip, false);
	}

	public void PlaySound(AudioClip clip, bool loop)
	{
		audioSource.volume = MainControl.volume_SFX;
		PlaySoundFromAudioSource(audioSource, clip, loop);
	}

	public void PlaySoundFromAudioSource(AudioSource source, AudioClip clip, bool loop)
	{
		source.clip = clip;
		source.loop = loop;
		source.Play();
	}
}
