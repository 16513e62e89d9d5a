/*
 * Plays the game and menu sound effects as one-shots on a single 2D AudioSource that Awake creates
 * under this object and routes through the assigned mixer group. Each Play method picks one clip,
 * so several sounds can overlap on that one source. UpdateSoundStats reads the saved SOUND_ON
 * choice, applies it through the global listener volume, then syncs every sound toggle;
 * Sound_SFXToggle calls it after each change.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SoundManager: SingletonPrefab<SoundManager> {
	public AudioMixerGroup AudioMixer;
	public AudioClip goodSpell;
	public AudioClip badSpell;
	public AudioClip ballLoseClip;
	public AudioClip loseClip;
	public AudioClip winClip;
	public AudioClip laserShotClip;

	[Space]
	public AudioClip openMainMenuClip;
	public AudioClip openSelectLevelClip;
	public AudioClip openGameWindowsChainsClip;
	public AudioClip openGameWindow;
	public AudioClip ballCollisionPlayer;

	[Space]
	public AudioClip blockChainsDestroy;
	public AudioClip blockShieldDestroy;
	public AudioClip blockDestroy;
	public AudioClip blockMetal;
	public AudioClip blockFireDestroy;
	public AudioClip clickMenuClip;

	AudioSource m_audioSourceMain;

	public Sound_SFXToggle[] toggleSpriteses;

	public float maxSoundVolume = 1f;

	protected override void Awake() {
		base.Awake();

		// Arguments: no clip, no loop, not played now or on awake, and never destroyed, so the
		// source lives as long as this object.
		m_audioSourceMain = NewAudioSource (this.gameObject, "Sound", 500f, 500f, maxSoundVolume, null, false, false, false, false);
		m_audioSourceMain.enabled = true;
		m_audioSourceMain.outputAudioMixerGroup = AudioMixer;

		UpdateSoundStats();

	}

	public void PlaySpellTakenSound( bool isGoodSpell) {
		m_audioSourceMain.PlayOneShot (isGoodSpell ? goodSpell : badSpell);
	}

	public void PlayLaserShotSound() {
		m_audioSourceMain.PlayOneShot (laserShotClip);
	}

	public void PlayBallLoseSound(){
		m_audioSourceMain.PlayOneShot (ballLoseClip);
	}

	public void PlayBallCollisionPlayerSound(){
		m_audioSourceMain.PlayOneShot (ballCollisionPlayer);
	}

	public void PlayLoseSound() {
		m_audioSourceMain.PlayOneShot (loseClip);
	}

	public void PlayFinishSound() {
		m_audioSourceMain.PlayOneShot (winClip);
	}

	public void PlayOpenMainMenuSound() {
		m_audioSourceMain.PlayOneShot (openMainMenuClip);
	}
	public void PlayOpenSelectLevelSound() {
		m_audioSourceMain.PlayOneShot (openSelectLevelClip);
	}
	public void PlayGameWindowsChainsSound() {
		m_audioSourceMain.PlayOneShot (openGameWindowsChainsClip);
	}
	public void PlayOpenGameWindowSound() {
		m_audioSourceMain.PlayOneShot (openGameWindow);
	}

	public void PlayBlockFireDestroySound() {
		m_audioSourceMain.PlayOneShot (blockFireDestroy);
	}

	public void PlayBlockDestroySound(){
		m_audioSourceMain.PlayOneShot (blockDestroy);
	}

	public void PlayBlockMetalSound(){
		// The scale multiplies the source volume, which is also maxSoundVolume: with 0.8, the clip
		// plays at 0.4 of 0.8, which is 0.32.
		m_audioSourceMain.PlayOneShot (blockMetal, maxSoundVolume / 2f);
	}

	public void PlayBlockShieldDestroySound() {
		m_audioSourceMain.PlayOneShot (blockShieldDestroy);
	}

	public void PlayBlockChainDestroySound() {
		m_audioSourceMain.PlayOneShot (blockChainsDestroy);
	}

	public void PlayMenuClickSound() {
		m_audioSourceMain.PlayOneShot(clickMenuClip);
	}

	public void UpdateSoundStats() {
		// A missing key counts as on. AudioListener.volume is global, so 0 silences everything the
		// listener hears, not just this source.
		bool soundOn = PlayerPrefsX.GetBool("SOUND_ON", true);
		AudioListener.volume = soundOn ? maxSoundVolume : 0f;

		for (int i = 0; i < toggleSpriteses.Length; i++)
		{
			toggleSpriteses[i].UpdateView(soundOn);
		}
	}
	
	public static AudioSource NewAudioSource(GameObject go, string audioName, float minDistance, float maxDistance, float volume, AudioClip audioClip, bool loop, bool playNow, bool playOnAwake, bool destroyAfterFinished) {
		GameObject audioObject = new GameObject(audioName);
		audioObject.transform.position = go.transform.position;
		audioObject.transform.rotation = go.transform.rotation;
		audioObject.transform.parent = go.transform;
		AudioSource audioSource = audioObject.AddComponent<AudioSource>();
		audioSource.minDistance = minDistance;
		audioSource.maxDistance = maxDistance;
		audioSource.volume = volume;
		audioSource.clip = audioClip;
		audioSource.loop = loop;
		audioSource.playOnAwake = playOnAwake;
		// A spatial blend of 0 makes the sound fully 2D, so the min and max distances set above do
		// not change its loudness.
		audioSource.spatialBlend = 0;
			
		if (playNow) {
			audioSource.Play();
		}

		// With a clip, the object is destroyed once the clip's length has passed; without one, it
		// is destroyed right away.
		if (destroyAfterFinished) {
			if (audioClip)
				Destroy(audioObject, audioClip.length);
			else
				Destroy(audioObject);
		}

		// A child named All Audio Sources, when present, collects the new object in place of the
		// given object.
		if (go.transform.FindChild ("All Audio Sources")) {
			audioObject.transform.SetParent (go.transform.FindChild ("All Audio Sources"));
		} else {
			audioObject.transform.SetParent (go.transform, false);
		}

		return audioSource;
	}
}
