/*
 * Show activates the object, plays the particles and makes the audio loop at full volume; Hide
 * stops both, mutes the audio and deactivates the object.
 */
using UnityEngine;

public class WinParticleSystem : MonoBehaviour {
	public AudioSource audioClip;
	public ParticleSystem particleSyStem;

	void Awake(){
	}

	public void Show(){
        gameObject.SetActive(true);
        particleSyStem.Play();
		audioClip.loop = true;
		audioClip.volume = 1;
	}

	public void Hide(){
		particleSyStem.Stop();
		audioClip.volume = 0;
		audioClip.Stop();
        gameObject.SetActive(false);
    }
}
