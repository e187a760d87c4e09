/*
 * A lazily created singleton with two AudioSources, one for music and one for one-shot effects.
 * Initiate must run before the other methods, since they all use those sources. Music plays at the
 * track's own volume times the master CurrentVolume, recomputed whenever either changes.
 */
using com.zalrotor.airong.dp;
using UnityEngine;

namespace com.zalrotor.domain.controllers
{
	// Plays the music and the sound effects on two AudioSources of its own GameObject.
	public class SoundController : ZalrotorSingleton<SoundController>
	{
		private AudioSource music;
		private AudioSource fx;
		private float musicVolume = 1f;
		private float currentVolume = 1f;

		public int lastRandFX { get; private set; }

		public AudioClip CurrentPlayingMusic => music.clip;

		public float CurrentVolume
		{
			get => currentVolume;
			set
			{
				// E.g. 1.5 is clamped to 1, so a track played at 0.8 sounds at 0.8.
				currentVolume = Mathf.Clamp(value, 0f, 1f);
				music.volume = musicVolume * currentVolume;
			}
		}

		public void Initiate()
		{
			if (music != null) return;
			music = gameObject.AddComponent<AudioSource>();
			fx = gameObject.AddComponent<AudioSource>();
		}

		public void PlayMusic(AudioClip clip, float volume, bool loop = true, float fadeDuration = 0f)
		{
			musicVolume = volume;
			music.clip = clip;
			music.loop = loop;
			music.volume = musicVolume * currentVolume;
			music.Play();
		}

		public void FadeChangeMusic(AudioClip clip, float fadeDuration, float volume, bool keepTime = false, bool loop = true, bool restartIfSame = false)
		{
			// The same clip keeps playing with only its volume updated, unless restartIfSame is
			// set.
			if (clip == music.clip && !restartIfSame)
			{
				musicVolume = volume;
				music.volume = musicVolume * currentVolume;
				return;
			}
			float time = music.time;
			PlayMusic(clip, volume, loop, fadeDuration);
			// keepTime carries the old clip's playback position over to the new one.
			if (keepTime) music.time = time;
		}

		public void StopMusic()
		{
			music.Stop();
			music.clip = null;
		}

		public void PlayFx(AudioClip clip, float volume = 1f, float fadeDuration = 0f, float pitch = 1f)
		{
			fx.pitch = pitch;
			fx.PlayOneShot(clip, volume * currentVolume);
		}

		public void RandomPlayFx(AudioClip[] clips)
		{
			lastRandFX = Random.Range(0, clips.Length);
			PlayFx(clips[lastRandFX]);
		}

		public void MuteFx(bool mute)
		{
			fx.mute = mute;
		}

		public void MuteMusic(bool mute)
		{
			music.mute = mute;
		}
	}
}
