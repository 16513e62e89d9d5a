/*
 * Keyboard switcher for windows. Releasing a key from 1 to 8 closes every assigned window, then
 * opens one, in the order Menu, Game, SelectLevel, Lose, Win, WinChallenge, Pause, Target.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class TestingUIScript : MonoBehaviour {
    public MenuWindow MenuWindow;
    public SelectLevelWindow SelectLevelWindow;
	public GameWindow GameWindow;
	public LoseWindow LoseWindow;
	public WinChallengeWindow WinChallengeWindow;
	public WinWindow WinWindow;
    public PauseWindow PauseWindow;
	public TargetWindow TargetWindow;

    /// <summary>
    /// Closing a window that is already closed does nothing, because WindowPopup.CloseWindow checks
    /// isOpen. Every field must be assigned, or this throws.
    /// </summary>
    void CloseAllWindow()
    {
        MenuWindow.CloseWindow();
        GameWindow.CloseWindow();
        SelectLevelWindow.CloseWindow();
		LoseWindow.CloseWindow();
		WinWindow.CloseWindow();
		WinChallengeWindow.CloseWindow();
		PauseWindow.CloseWindow();
		TargetWindow.CloseWindow();
    }
    /// <summary>
    /// Keys are checked in order, so if 1 and 2 are released in the same frame the Menu opens, is
    /// closed again, and Game ends up open.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Alpha1))
        {
            CloseAllWindow();
            MenuWindow.OpenWindow();
        }
        if (Input.GetKeyUp(KeyCode.Alpha2))
        {
            CloseAllWindow();
            GameWindow.OpenWindow();
        }
        if (Input.GetKeyUp(KeyCode.Alpha3))
        {
            CloseAllWindow();
			SelectLevelWindow.OpenWindow ();
        }
		if (Input.GetKeyUp(KeyCode.Alpha4))
		{
			CloseAllWindow();
			LoseWindow.OpenWindow ();
		}
		if (Input.GetKeyUp(KeyCode.Alpha5))
		{
			CloseAllWindow();
			WinWindow.OpenWindow ();
		}
		if (Input.GetKeyUp(KeyCode.Alpha6))
		{
			CloseAllWindow();
			WinChallengeWindow.OpenWindow ();
		}
		if (Input.GetKeyUp(KeyCode.Alpha7))
		{
			CloseAllWindow();
			PauseWindow.OpenWindow ();
		}
		if (Input.GetKeyUp(KeyCode.Alpha8))
		{
			CloseAllWindow();
			TargetWindow.OpenWindow ();
		}
    }
}
