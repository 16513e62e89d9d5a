/*
 * OnStartGame caches the Slider, sets it to 50 and only then routes changes to
 * Player.MovingBySlider, so that reset isn't reported. The other methods need it to run first.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class PlayerHandlerSlider : MonoBehaviour {
	Slider slider;
	public void OnStartGame(Player player){
        slider = gameObject.GetComponent<Slider>();
		ResetHandlerPosition();
		slider.onValueChanged.RemoveAllListeners ();
		slider.onValueChanged.AddListener (player.MovingBySlider);
	}

	public void ResetHandlerPosition(){
		slider.value = 50;
	}

	public float GetValuePlayerSlider(){
		return slider.value;
	}
}
