/*
 * Plays effect clips through as_BtnSound or a source the caller supplies, gated by isEffect, and
 * plays background music through as_BGM.
 */
using UnityEngine;
public class SoundManager : MonoBehaviour {
	public AudioClip boss_dead;
	public AudioClip heal;
	public AudioClip Blue;
	public AudioClip Green;
	public AudioClip Red;
	public AudioClip Yellow;
	public AudioClip ui_btn_click01;
	public AudioClip ui_getcoin;
	public AudioClip ui_inapp_buy;
	public AudioClip ui_score_increase;
	public AudioClip ui_upgrade;
	public AudioClip unit_dead;
	public AudioClip doubleUnit;
	public AudioClip nodeChange;
	public AudioClip NodeHit;
	public AudioClip cancleSound;
	public AudioClip InGameBGM;
	public AudioClip MainBGM;
	public AudioClip BossBGM;
	public AudioClip getcoin;
	public AudioSource as_BtnSound;
	public AudioSource as_BGM;
	/// <summary>
	/// isBGM is not read in this class; only isEffect gates playback here.
	/// </summary>
	public bool isBGM;
	public bool isEffect;
	/// <summary>
	/// PlayOneShot scales its volume by the source volume, which is set to the same value just
	/// before, so a volume of 0.5 plays at 0.25.
	/// </summary>
	public void Play(AudioClip _clip, float _volume)
	{
		if (isEffect) {
			if(as_BtnSound.isPlaying)
			{
				as_BtnSound.Stop();
			}
			as_BtnSound.volume = _volume;
			as_BtnSound.PlayOneShot (_clip, _volume);
		}
	}

	/// <summary>
	/// Uses the same isEffect gate and volume handling, on the caller's source and without stopping
	/// it first.
	/// </summary>
	public void EffectSound(AudioSource _audio,AudioClip _clip, float _volume)
	{
		if (isEffect) {
			_audio.volume = _volume;
			_audio.PlayOneShot (_clip, _volume);
		}
	}


	/// <summary>
	/// Switches as_BGM to the requested track, and starts it only when it is idle, so repeated calls
	/// for the same track never restart it.
	/// </summary>
	public void BGMPlay(AudioClip _clip)
	{
		if (as_BGM.clip != _clip) {
			as_BGM.Stop ();
			as_BGM.clip = _clip;
		}
		if (!as_BGM.isPlaying) {
			as_BGM.Play ();
		}
	}

	public void BGMStop()
	{
		if (as_BGM.isPlaying) {
			as_BGM.Stop ();
		}
	}

	public void BGMPauseON()
	{
		as_BGM.Pause ();
	}
	/// <summary>
	/// Resumes the music by calling Play on as_BGM and doesn't check whether it was paused.
	/// </summary>
	public void BGMPauseOFF()
	{
		as_BGM.Play ();
	}
}
