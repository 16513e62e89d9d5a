/*
 * In godmode only, releasing one of the three configured keys forces a win, forces a loss or casts
 * the laser spell.
 */
using UnityEngine;
using CyneVik.GameConstructor;

public class CheatcodeManager : Singleton<CheatcodeManager> {

    public KeyCode keyCodeWin = KeyCode.W;
    public KeyCode keyCodeLose = KeyCode.L;
    public KeyCode keyCodeLaser = KeyCode.H;

    void Update () {

        // Checked every frame, so switching godmode at run time takes effect at once.
        if (SingletonPrefab<GameConstructor>.Instance.godmode) {
            if (Input.GetKeyUp (keyCodeWin)) {
                Singleton<GameplayManager>.Instance.ChangeState (GameState.Win);
            }
            if (Input.GetKeyUp (keyCodeLose)) {
                Singleton<GameplayManager>.Instance.ChangeState (GameState.Lose);
            }
            if (Input.GetKeyUp (keyCodeLaser)) {
                Singleton<SpellManager>.Instance.OnActivate (SpellType.Laser);
            }
        }
    }
}
