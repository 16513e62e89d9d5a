/*
 * Clicking the required Button asks GameplayManager's singleton to switch to the GameType held in
 * _target.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Analytics;
using Facebook.Unity;
using UnityEngine.UI;
using SmartLocalization;

/// <summary>
/// Game type changer.
/// </summary>
[RequireComponent (typeof(Button))]
public class GameTypeChanger : MonoBehaviour {
	Button _button;
	public GameType _target;

	// Use this for initialization
	void Awake () {
		_button = gameObject.GetComponent<Button> ();
		_button.onClick.AddListener (OnClick);
	}

	public void OnClick(){
		// _target is read at click time, so changing it later changes what the next click sends.
		Singleton<GameplayManager>.Instance.ChangeType (_target);
	}
}
