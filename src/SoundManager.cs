/*
 * Plays one looping music track and short sound effects. The music stops when Options.music
 * becomes 0 and restarts when it changes to nonzero while silent. Update fades the music by moving
 * its volume toward a target at a fixed rate. PlayMusic and StopMusic cancel any fade. Effects
 * reuse an idle source and add a new source only when all are busy.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the music (one looping source, obeying Options.music) and the sound effects (a pool of sources).
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
	public AudioClip musicClip;
	public AudioClip useBonusClip;
	public AudioClip endBonusClip;
	public AudioClip buyClip;
	public AudioClip levelUpClip;
	public AudioClip newRankClip;
	public AudioClip pileTooHighClip;

	AudioSource musicSource;
	List<AudioSource> vfxSources = new List<AudioSource>();
	float fadeTarget;
	float fadeSpeed;

	public float pitch
	{
		get { return musicSource.pitch; }
		set { musicSource.pitch = value; }
	}

	void Awake()
	{
		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.loop = true;
	}

	void OnEnable()
	{
		Options.Music.onPropertyValueChangedEvent += OnMusicOptionChanged;
	}

	void OnDisable()
	{
		Options.Music.onPropertyValueChangedEvent -= OnMusicOptionChanged;
	}

	void OnMusicOptionChanged(PlayerDataProperty property)
	{
		if(Options.music == 0)
		{
			StopMusic();
		}
		else if(!musicSource.isPlaying)
		{
			PlayMusic();
		}
	}

	void Update()
	{
		if(fadeSpeed > 0)
		{
			// A fadeSpeed of 0 means no fade. MoveTowards lands exactly on the target, so the
			// equality below ends the fade. For example, going from 1 to 0.2 over 2 s moves 0.4
			// per second.
			musicSource.volume = Mathf.MoveTowards(musicSource.volume, fadeTarget, fadeSpeed * Time.deltaTime);
			if(musicSource.volume == fadeTarget)
			{
				fadeSpeed = 0;
			}
		}
	}

	public AudioSource PlayVfx(AudioClip clip)
	{
		if(clip == null)
		{
			return null;
		}
		// A busy effect is never cut off; the pool grows instead.
		AudioSource source = vfxSources.Find(s => !s.isPlaying);
		if(source == null)
		{
			source = gameObject.AddComponent<AudioSource>();
			vfxSources.Add(source);
		}
		source.clip = clip;
		source.Play();
		return source;
	}

	public void PlayMusic()
	{
		if(musicClip == null || Options.music == 0)
		{
			return;
		}
		fadeSpeed = 0;
		musicSource.volume = 1;
		musicSource.clip = musicClip;
		musicSource.Play();
	}

	public void StopMusic()
	{
		fadeSpeed = 0;
		musicSource.Stop();
	}

	public void FadeOutMusic(float duration, float volume)
	{
		fadeTarget = volume;
		// With a duration of 0 the speed is infinite, so the next Update jumps straight to the
		// target. If the volume is already there, the result is NaN and no fade runs.
		fadeSpeed = Mathf.Abs(musicSource.volume - volume) / duration;
	}
}
