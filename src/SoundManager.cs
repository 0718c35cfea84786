/*
 * Plays sound effects and music on AudioSources assigned in the inspector, chosen by integer IDs.
 * Effects go through PlaySoundWithDelay, a coroutine that waits, then sets clip, loop and volume
 * on the given source and plays it, so a later call on the same source replaces the earlier clip.
 * Sound and music on/off choices are stored in the PlayerPrefs keys SoundStatus and MusicStatus: 1
 * after a Stop call and 0 after a Start call.
 */
using System.Collections;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public AudioClip DogAttack1Sound;

	public AudioClip DogAttack2Sound;

	public AudioClip levelSuccessSound;

	public AudioClip levelFailSound;

	public AudioClip PowerUps;

	public AudioClip buttonClickSound;

	public AudioClip footStepsSound;

	public AudioClip menuMusic;

	public AudioClip gamePlayMusic;
	public AudioSource SoundAudioSource;

	public AudioSource SoundAudioSourceAnimal;

	public AudioSource SoundAudioHit2;

	public AudioSource SoundAudioDeath;

	public AudioSource MusicAudioSource;

	/// <summary>
	/// Plays looping footsteps at two volumes (0 is quieter, 1 is full); 100 stops the given
	/// source, and any other ID does nothing.
	/// </summary>
	public void PlaySoundWithAudioSource(AudioSource audioSource, int soundID)
	{
		switch (soundID)
		{
		case 0:
			StartCoroutine(PlaySoundWithDelay(audioSource, footStepsSound, 0f, true, 0.65f));
			break;
		case 1:
			StartCoroutine(PlaySoundWithDelay(audioSource, footStepsSound, 0f, true, 1f));
			break;
		case 100:
			audioSource.Stop();
			break;
		}
	}

	public void PlaySound(int pSoundID)
	{
		// Returns before any case runs when Constant.GetSoundStatus() is true, including the stop
		// IDs 11, 37 and 38.
		if (Constant.GetSoundStatus())
		{
			return;
		}
		switch (pSoundID)
		{
		case 0:
		{
			StartCoroutine(PlaySoundWithDelay(SoundAudioSource, buttonClickSound, 0f, false, 0.5f));
			break;
		}
		case 1:
		{
			StartCoroutine(PlaySoundWithDelay(SoundAudioSource, levelSuccessSound, 0f, true, 1f));
			break;
		}
		case 2:
		{
			StartCoroutine(PlaySoundWithDelay(SoundAudioSource, levelFailSound, 0f, false, 1f));
			break;
		}
		case 4:
		{
			StartCoroutine(PlaySoundWithDelay(SoundAudioHit2, DogAttack2Sound, 0f, false, 0.6f));
			break;
		}
		case 11:
		{
			SoundAudioSource.GetComponent<AudioSource>().Stop();
			break;
		}
		case 37:
		{
			SoundAudioSourceAnimal.GetComponent<AudioSource>().Stop();
			break;
		}
		case 38:
		{
			SoundAudioDeath.GetComponent<AudioSource>().Stop();
			break;
		}
		case 43:
		{
			StartCoroutine(PlaySoundWithDelay(SoundAudioSourceAnimal, PowerUps, 0f, false, 1f));
			break;
		}
		case 44:
		{
			// ID 44 is the only effect with a delay: the clip starts one second after the call.
			StartCoroutine(PlaySoundWithDelay(SoundAudioSource, DogAttack1Sound, 1f, false, 1f));
			break;
		}
		}
	}

	public void PlayMusic(int pMusicID)
	{
		switch (pMusicID)
		{
		case 0:
			// Resets mute and volume before swapping the clip, so the music is heard again even if
			// it was muted or lowered earlier.
			MusicAudioSource.GetComponent<AudioSource>().mute = false;
			MusicAudioSource.GetComponent<AudioSource>().volume = 1f;
			MusicAudioSource.GetComponent<AudioSource>().clip = menuMusic;
			MusicAudioSource.GetComponent<AudioSource>().Play();
			break;
		case 1:
			MusicAudioSource.GetComponent<AudioSource>().mute = false;
			MusicAudioSource.GetComponent<AudioSource>().volume = 1f;
			MusicAudioSource.GetComponent<AudioSource>().clip = gamePlayMusic;
			MusicAudioSource.GetComponent<AudioSource>().Play();
			break;
		}
	}

	public void StopMusic()
	{
		PlayerPrefs.SetInt("MusicStatus", 1);
		PlayerPrefs.Save();
	}

	public void StopSound()
	{
		PlayerPrefs.SetInt("SoundStatus", 1);
		PlayerPrefs.Save();
	}

	public void StartMusic()
	{
		// Resumes whatever clip the music source last held; the status write only stores the
		// choice.
		MusicAudioSource.GetComponent<AudioSource>().Play();
		PlayerPrefs.SetInt("MusicStatus", 0);
		PlayerPrefs.Save();
	}

	public void StartSound()
	{
		PlayerPrefs.SetInt("SoundStatus", 0);
		PlayerPrefs.Save();
	}

	private IEnumerator PlaySoundWithDelay(AudioSource Sound, AudioClip pSound, float pDelay, bool pLooped, float pVolume)
	{
		yield return new WaitForSeconds(pDelay);
		Sound.GetComponent<AudioSource>().clip = pSound;
		Sound.GetComponent<AudioSource>().loop = pLooped;
		Sound.GetComponent<AudioSource>().volume = pVolume;
		Sound.GetComponent<AudioSource>().Play();
	}
}
