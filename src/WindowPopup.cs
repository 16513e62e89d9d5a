/*
 * Base for popup windows whose showing and hiding run through two child tween objects. OpenWindow
 * activates the window and its "In" child, and CloseWindow swaps to "Out". Both tweens restart on
 * enable, so toggling these children is what replays them. isOpen guards against repeated opens or
 * closes, and OnPlayIn and OnPlayOut restart tweens by id on each animatedObj.
 */
using DG.Tweening;
using UnityEngine;

public class WindowPopup : MonoBehaviour {
	public GameObject[] animatedObj;

	public string idAnimationIN;
	public string idAnimationOUT;
	public GameObject inAnim;
	public GameObject outAnim;

	bool isOpen;
    /// <summary>
    /// Builds the "In" and "Out" children with zero-length Move tweens that play on enable, survive
    /// completion and ignore Time.timeScale, and leaves each one inactive. Calling it twice adds a
    /// second pair.
    /// </summary>
    public void AddingNeedComponents()
    {
		inAnim = new GameObject("In", typeof(RectTransform));
		outAnim = new GameObject("Out", typeof(RectTransform));
		inAnim.transform.position = Vector3.zero;
		outAnim.transform.position = Vector3.zero;

		inAnim.transform.SetParent (transform, false);
		outAnim.transform.SetParent (transform, false);

		if (inAnim.GetComponent<DOTweenAnimation> () == false) {
			var inVisual = inAnim.AddComponent<DOTweenVisualManager> ();
			inVisual.preset = DG.Tweening.Core.VisualManagerPreset.Custom;
            inVisual.onDisableBehaviour = DG.Tweening.Core.OnDisableBehaviour.Rewind;
            inVisual.onEnableBehaviour = DG.Tweening.Core.OnEnableBehaviour.Restart;

			var inDoTween = inAnim.AddComponent<DOTweenAnimation> ();
			inDoTween.animationType = DG.Tweening.Core.DOTweenAnimationType.Move;
            inDoTween.autoPlay = true;
            inDoTween.autoKill = false;
			inDoTween.isIndependentUpdate = true;
			inDoTween.duration = 0;
			// Enables this tween's onPlay and onRewind events; the "Out" tween gets onPlay and
			// onComplete instead.
			inDoTween.hasOnPlay = true;
			inDoTween.hasOnRewind = true;

		}

		if (outAnim.GetComponent<DOTweenAnimation> () == false) {
			var outDoTween = outAnim.AddComponent<DOTweenAnimation> ();
			outDoTween.animationType = DG.Tweening.Core.DOTweenAnimationType.Move;
			outDoTween.autoPlay = true;
			outDoTween.autoKill = false;
			outDoTween.isIndependentUpdate = true;
			outDoTween.duration = 0;
			outDoTween.hasOnPlay = true;
			outDoTween.hasOnComplete = true;
		
			var outVisual = outAnim.AddComponent<DOTweenVisualManager> ();
			outVisual.preset = DG.Tweening.Core.VisualManagerPreset.Custom;
            outVisual.onDisableBehaviour = DG.Tweening.Core.OnDisableBehaviour.None;
            outVisual.onEnableBehaviour = DG.Tweening.Core.OnEnableBehaviour.Restart;
		}

		inAnim.SetActive (false);
		outAnim.SetActive (false);
    }

	public void OnPlayIn(){
		for (int i = 0; i < animatedObj.Length; i++) {
			animatedObj [i].SetActive (true);
			// Every entry must carry a DOTweenAnimation, or GetComponent returns null and this
			// throws.
			animatedObj [i].GetComponent<DOTweenAnimation> ().DORestartAllById (idAnimationIN);
		}
	}

	void OnCompleteIn(){
		for (int i = 0; i < animatedObj.Length; i++) {
			animatedObj [i].GetComponent<DOTweenAnimation> ().DORewind ();
            animatedObj[i].SetActive(false);
        }

    }

	public void OnPlayOut(){
		for (int i = 0; i < animatedObj.Length; i++) {
			animatedObj [i].GetComponent<DOTweenAnimation> ().DORestartAllById (idAnimationOUT);
		}
	}

	public void OnCompleteOut(){
		// Deactivating "Out" lets the next CloseWindow re-enable it and restart its tween.
		outAnim.SetActive (false);
	}

    /// <summary>
    /// Needs inAnim and outAnim assigned; hides the window and both children so it starts closed.
    /// </summary>
    void Awake()
    {
		isOpen = false;
		
		inAnim.SetActive (false);
		outAnim.SetActive (false);
        gameObject.SetActive(false);
    }

    public virtual void OpenWindow()
    {
        // A second call while already open does nothing, so "In" is not restarted.
        if (!isOpen)
        {
            gameObject.SetActive(true);
			inAnim.SetActive (true);

			isOpen = true;
		}
    }

    public virtual void CloseWindow()
    {
		if (isOpen)
		{
			// The window object stays active. "In" is turned off so that the next OpenWindow
			// restarts it, and the out animation is triggered.
			inAnim.SetActive (false);
			outAnim.SetActive (true);

			isOpen = false;
		}
    }
}
