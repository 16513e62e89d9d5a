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
        // In Challenge mode, a level-select target becomes the main menu. The field itself is
        // overwritten, so the button keeps going to the main menu afterwards.
        if (_target == GameState.SelectLevel && Singleton<GameplayManager>.Instance.gameType == GameType.Challenge)
        {
            _target = GameState.MainMenu;
        }

        Singleton<GameplayManager>.Instance.ChangeState (_target);
	}
}
