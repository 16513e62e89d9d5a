using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class GameStateChanger : MonoBehaviour
{
	Button _button;
	public GameState   _target;

	void Awake(){
		_button = gameObject.GetComponent<Button> ();
		_button.onClick.AddListener (OnClick);
	}

	public void OnClick(){
        // In Challenge mode, a level-select target becomes the main menu, for this click only.
        GameState target = _target;
        if (_target == GameState.SelectLevel && Singleton<GameplayManager>.Instance.gameType == GameType.Challenge)
        {
            target = GameState.MainMenu;
        }

        Singleton<GameplayManager>.Instance.ChangeState (target);
	}
}
