/// <summary>
/// Game phases: none, menus, target display, play, pause, win and lose.
/// </summary>
public enum GameState { None, MainMenu, SelectLevel, ShowTarget, Play, Pause, Win, Lose }
