/*
 * Runs one round on the field. StartGame builds the level, fits the camera to the level's width,
 * collects the player, balls and blocks found in the scene, and places the player above the bottom
 * GUI panel. LateUpdate launches the balls on a mouse release outside the UI, using the aim line's
 * direction while a new life is being aimed. Lives and score feed the HUD and the gameplay state.
 * In challenge mode, clearing all blocks chains coroutines, started by name, that clear the old
 * wave and slide in the next one while the camera zooms.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using CyneVik.GameConstructor;

public class Gamefield : MonoBehaviour {

    [HideInInspector]
    public Player player;
    /// <summary>
    /// Filled from every active Ball in the scene. balls[0] is the aim origin, so DrawLine and
    /// StartGame need at least one ball.
    /// </summary>
    [HideInInspector]
    public List<Ball> balls;
    [HideInInspector]
    public Block[] allBlockOnField;
    [HideInInspector]
    public FreezeArea freezeArea;

    public RectTransform bottomPanel;
    public Canvas guiCanvas;

    public PlayerHandlerSlider playerHandler;

    public float blockSize = 2;

    public GameObject linePrefab;
    public GameObject ballPrefab;
    private LineRenderer line;

    public float scaleBigBall = 1.3f;
    public float FireRate = 1.0F;

    /// <summary>
    /// True from the start of each life until the first launch; IsLineDraw returns it.
    /// </summary>
    private bool isNewLive;

    /// <summary>
    /// Unit aim direction set by DrawLine; it is zero until a line has been drawn.
    /// </summary>
    private Vector3 directionStartVelocity;

    private bool isPaused;

    private int lives = 3;

    private Vector3 playerSpawnPos;
    private Vector3 ballSpawnPos;

    private int score;
    /// <summary>
    /// Challenge wave index. StartGame sets it to 0 in challenge mode, and each new wave raises it
    /// by one.
    /// </summary>
    private int numberWave;
    private Ball beginBall;
    private Camera camera;
    private void Awake () {
        camera = Camera.main;
    }

    private void LateUpdate () {

        if (Singleton<GameplayManager>.Instance.gameState == GameState.Play) {
            if (IsLineDraw ()) {
                // While aiming, a release ends aiming, hides the line and launches in the aimed
                // direction. Later releases pass a zero direction.
                if (Input.GetMouseButtonUp (0) && Utils.IsNotUIClick ()) {
                    isNewLive = false;
                    line.gameObject.SetActive (false);
                    RunAllBalls (directionStartVelocity);
                }
            } else {
                if (Input.GetMouseButtonUp (0) && Utils.IsNotUIClick ()) {
                    RunAllBalls (Vector3.zero);
                }
            }

            // Space restarts the wave spawn in any game type.
            if (Input.GetKeyUp (KeyCode.Space)) {
                StopCoroutine ("SpawnNextWave");
                StartCoroutine ("SpawnNextWave");
            }

        }
    }

    public void DrawLine (Vector3 pointer) {

        // The aim line is always 3 world units long, whatever the pointer distance.
        int lenght = 3;

        line.useWorldSpace = true;
        line.gameObject.SetActive (true);

        Vector3 startPos = balls [0].transform.position;

        pointer.z = startPos.z;
        Vector3 aimVector = pointer - startPos;
        // Atan2(x, y) measures from straight up, positive to the right, so a pointer directly
        // above the ball gives 0.
        float angle = Mathf.Atan2 (aimVector.x, aimVector.y) * Mathf.Rad2Deg;

        // Aim below the ball is folded into the upper half. 120 becomes 60, and -120 becomes 300,
        // whose sine -0.87 and cosine 0.5 point up-left like -60.
        if (angle > 90) {
            angle = 180 - angle;
        } else if (angle < -90) {
            angle = -angle + 180;
        }

        Vector3 endPos = new Vector3 (startPos.x + lenght * Mathf.Sin (angle * Mathf.Deg2Rad),
                                      startPos.y + lenght * Mathf.Cos (angle * Mathf.Deg2Rad),
                                      startPos.z);
        line.SetPosition (0, startPos);
        line.SetPosition (1, endPos);

        directionStartVelocity = (endPos - startPos).normalized;

    }

    public void RunAllBalls (Vector3 velocityDir) {
        for (int i = 0; i < balls.Count; i++) {
            // Only balls not yet in play are launched, so a second release leaves flying balls
            // alone.
            if (!balls [i].ballInPlay) {
                balls [i].ChangeState (BallState.Fly, player, velocityDir);
            }
        }

        player.MovingBySlider(playerHandler.GetValuePlayerSlider());
    }

    public void StartGame () {

        Time.timeScale = 1;

        gameObject.SetActive (true);

        // In test mode the field already in the scene is used as it is: no level is built and the
        // camera is not fitted.
        if (!SingletonPrefab<GameConstructor>.Instance.testmode) {
            // The last round's balls go back to the pool (any other is destroyed) before the field
            // is cleared, so none of them is found again below.
            for (int i = 0; i < balls.Count; i++) {
                if (balls [i] != null) {
                    Singleton<BallsPool>.Instance.PlaceInEndPool (balls [i].gameObject);
                }
            }
            Utils.ClearTransform (transform);

            int selectedLevel = PlayerPrefsX.GetInt ("selectedLevel", 0);

            // Challenge runs always start from level 0 and wave 0, whatever level was last
            // selected.
            if (Singleton<GameplayManager>.Instance.gameType == GameType.Challenge) {
                selectedLevel = 0; // for challenge mode
                numberWave = selectedLevel;
            }

            GameObject levelPrefab = Singleton<LevelManager>.Instance.GetLevelPrefab (selectedLevel);

            Instantiate (levelPrefab, transform, false);

            float widthLevel = levelPrefab.GetComponent<LevelData> ().widthLevel + blockSize;

            // Orthographic size is half the view height, and the view width is twice the size
            // times the aspect. This makes the view exactly as wide as the level plus one block: a
            // width of 18 + 2 = 20 at aspect 0.5 gives size 20, and 2 × 20 × 0.5 = 20.
            camera.orthographicSize = Mathf.Abs(widthLevel)/(camera.aspect)/ 2;

            Singleton<HudManager>.Instance.UpdateLevelNumberText (selectedLevel);
        }

        GameObject lineObj = Instantiate (linePrefab, transform, false);

        line = lineObj.GetComponent<LineRenderer> ();

        player = GameObject.FindObjectOfType<Player> ();
        // FindObjectsOfType returns only active objects, so inactive pooled balls and hidden
        // blocks are left out.
        balls = GameObject.FindObjectsOfType<Ball> ().ToList ();
        beginBall = balls [0];
        allBlockOnField = GameObject.FindObjectsOfType<Block> ();

        Vector3 worldBottomPanelCoord = GetWorldPosBottomPanel();

        Vector3 bottomPanelCenter = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0, 0));
        // The player is centered across the view, less half its collider width, and raised by its
        // own offset above the panel's top edge.
        player.transform.position = new Vector3 (bottomPanelCenter.x - (player.playerCollider.size.x / 2), 
            worldBottomPanelCoord.y + player.offsetFromBottomPanel, 
            player.transform.position.z);
        player.InitPlayer ();
        playerHandler.OnStartGame(player);

        freezeArea = GameObject.FindObjectOfType<FreezeArea> ();
        // Kept hidden until SetupFreezeZone shows it. Its center sits half its collider height
        // plus 4 units above the panel top.
        freezeArea.gameObject.SetActive (false);

        freezeArea.transform.position = new Vector3 (bottomPanelCenter.x,
                                                     worldBottomPanelCoord.y + freezeArea.collider.size.y/2 + 4,
                                                     freezeArea.transform.position.z);

        // Saved here so ResetPlayer can put the player and balls back after a lost life.
        playerSpawnPos = player.transform.position;
        ballSpawnPos = balls [0].transform.position;

        lives = 3;
        score = 0;
        isNewLive = true;
        directionStartVelocity = Vector3.zero;

        // A pointer 10 units straight up gives angle 0, so each life starts with a vertical aim
        // line.
        DrawLine (balls [0].transform.position + Vector3.up * 10);

        Singleton<HudManager>.Instance.UpdateCountLives (lives);
        Singleton<HudManager>.Instance.UpdateScoreText (score);
    }

    public Vector3 GetWorldPosBottomPanel () {

       

        // Starts at the bottom center of the screen in pixels and moves up by the panel's height,
        // multiplied by the canvas scale factor to get pixels, then converts the point to world
        // space.
        Vector3 bottomPanelScreenCoord = camera.ViewportToScreenPoint(new Vector3(0.5f,0,0));

        Vector3 bottomPanelHeigt = bottomPanelScreenCoord + Vector3.up*(bottomPanel.rect.height * guiCanvas.scaleFactor);

        Vector3 worldBottomPanelCoord = camera.ScreenToWorldPoint(bottomPanelHeigt);
       
        return worldBottomPanelCoord;
    }

    public void ClaimLife () {
        lives--;
        Singleton<HudManager>.Instance.UpdateCountLives (lives);

        // At zero lives a classic game is lost, while any other type ends as a win, so a challenge
        // run's score reaches the finish panel.
        if (lives == 0) {
            if (Singleton<GameplayManager>.Instance.gameType == GameType.Classic) {
                Singleton<GameplayManager>.Instance.ChangeState (GameState.Lose);
            } else {
                Singleton<GameplayManager>.Instance.ChangeState (GameState.Win);
            }
        } else {
            SingletonPrefab<SoundManager>.Instance.PlayBallLoseSound ();
            ResetPlayer ();
        }
    }

    /// <summary>
    /// Idles and repositions the old balls before handing them back to the pool, then starts the
    /// next life with one fresh ball and aiming turned back on.
    /// </summary>
    private void ResetPlayer () {
        player.transform.position = playerSpawnPos;
        for (int i = 0; i < balls.Count; i++) {
            balls [i].transform.position = ballSpawnPos;
            balls [i].ChangeState (BallState.Idle, player, Vector3.zero);
        }

        player.Reset ();
        // Reset stops the freeze zone; a running wave spawn goes on.
        Reset ();

        for (int i = 0; i < balls.Count; i++) {
            Singleton<BallsPool>.Instance.PlaceInEndPool (balls [i].gameObject);
        }
        balls.Clear ();

        GameObject ball = Instantiate (ballPrefab, ballSpawnPos, Quaternion.identity, transform);
        Ball firstBall = ball.GetComponent<Ball> ();
        firstBall.ChangeState (BallState.Idle, player, Vector3.zero);
        balls.Add (firstBall);
        playerHandler.ResetHandlerPosition();
        isNewLive = true;
        directionStartVelocity = Vector3.zero;
        DrawLine (balls [0].transform.position + Vector3.up * 10);
    }

    public void UpdateBalls () {
        balls = GameObject.FindObjectsOfType<Ball> ().ToList ();
    }

    public void OnBlockDestroy () {

        score += Singleton<GameplayManager>.Instance.gameType == GameType.Classic ? 1 : 1;
        Singleton<HudManager>.Instance.UpdateScoreText (score);

        // Checked after every block, so the last one ends the level or the wave.
        if (AllBlockDestroy ()) {
            if (Singleton<GameplayManager>.Instance.gameType == GameType.Classic) {
                Singleton<GameplayManager>.Instance.ChangeState (GameState.Win);
            } else {
                // Started and stopped by name, so a wave spawn already running is stopped.
                StopCoroutine ("SpawnNextWave");
                StartCoroutine ("SpawnNextWave");
            }
        }
    }

    IEnumerator SpawnNextWave () {
        // Both steps are stopped first, so a repeated call leaves only one chain running. The new
        // level loads only after clearing finishes.
        StopCoroutine ("DestroyAllBlockTime");
        StopCoroutine ("StartNewChallengeLevel");
        yield return StartCoroutine ("DestroyAllBlockTime");
        StartCoroutine ("StartNewChallengeLevel");
    }

    IEnumerator StartNewChallengeLevel () {
        numberWave++;
        Singleton<HudManager>.Instance.UpdateLevelNumberText (numberWave);

        int loadedLevel = numberWave;
        // Waves wrap by the length of levelData: with 5 entries, wave 7 loads entry 2.
        if (numberWave >= Singleton<LevelManager>.Instance.levelData.Length) {
            loadedLevel = numberWave % Singleton<LevelManager>.Instance.levelData.Length;
        }

        GameObject newLevel = Instantiate (Singleton<LevelManager>.Instance.GetBlocksChallenge (loadedLevel), transform, false);

        // From() makes the level start 20 units higher and slide down to its place over 2 seconds.
        newLevel.transform.DOMove (newLevel.transform.position + Vector3.up * 20, 2).From ().Play ();

        // Found again after the new blocks appear. Blocks hidden by the last clear are inactive
        // and so are left out.
        allBlockOnField = GameObject.FindObjectsOfType<Block> ();

        float widthLevel = Singleton<LevelManager>.Instance.challengeLevelData [loadedLevel].widthLevel + blockSize;
        float targetCameraSize = Mathf.Abs(widthLevel)/(Camera.main.aspect)/ 2;

        // The panel top is taken at the zoom the camera ends with.
        float cameraSize = camera.orthographicSize;
        camera.orthographicSize = targetCameraSize;
        Vector3 worldBottomPanelCoord = GetWorldPosBottomPanel();
        camera.orthographicSize = cameraSize;

        Sequence sequence = DOTween.Sequence ();
        // The camera zoom and the player move both start at time 0 and run side by side for 2
        // seconds.
        sequence.Append (DOTween.To (() => camera.orthographicSize, x => camera.orthographicSize = x, targetCameraSize, 2));
        // The player rises or sinks to its offset above the panel top while the camera zooms, and
        // its limits and the aim line are refreshed each frame.
        sequence.Insert (0, DOTween.To (() => player.transform.position.y, 
                                x => player.transform.position = new Vector3 (player.transform.position.x, x, player.transform.position.z), 
            worldBottomPanelCoord.y + player.offsetFromBottomPanel, 2)
            .OnUpdate(() => {
                                                    player.UpdateLimits();
                            if(IsLineDraw())
                            {
                                     DrawLine (balls [0].transform.position + Vector3.up * 10);

                            }
            })
            .OnComplete(()=>{}));

        sequence.Play ();

        yield return null;
    }

    IEnumerator DestroyAllBlockTime () {
        // Only still-active blocks get a particle and a 0.1 s pause, so 12 active blocks take
        // about 1.2 s.
        for (int i = 0; i < allBlockOnField.Length; i++) {
            if (allBlockOnField [i].gameObject.activeSelf) {
                Singleton<ParticleBlockManager>.Instance.InstantiateParticle (allBlockOnField[i].transform.position, PartticleType.BlockDestroy);
                allBlockOnField [i].gameObject.SetActive (false);
                yield return new WaitForSeconds (0.1f);
            }
        }

        allBlockOnField.ToList().Clear();
    }

    private bool AllBlockDestroy () {
        // Also true for an empty array; whether a block counts as alive is decided by its IsAlive.
        for (int i = 0; i < allBlockOnField.Length; i++) {
            if (allBlockOnField [i].IsAlive ()) {
                return false;
            }
        }

        return true;
    }

    public void OnDrawGizmos () {
        Gizmos.color = Color.black;
        Gizmos.DrawWireSphere (ballSpawnPos, 0.5f);
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere (playerSpawnPos, 0.5f);

        float bottomPanelHeigt = bottomPanel.rect.height * guiCanvas.scaleFactor;

        Vector3 bottomPanelUpPoint = bottomPanel.transform.position + Vector3.up * bottomPanelHeigt;

        Vector3 worldBottomPanelCoord = Camera.main.ScreenToWorldPoint (bottomPanelUpPoint);

        Gizmos.DrawWireSphere (worldBottomPanelCoord, 10);
    }

    public IEnumerator SetupFreezeZone (int time) {
        // time is in seconds of game time; the loop checks once per frame until that much has
        // passed.
        float timeDeactivated = Time.time + time;

        freezeArea.gameObject.SetActive (true);
        freezeArea.StartSound ();
        while (Time.time < timeDeactivated) {

            yield return new WaitForEndOfFrame ();
        }
        // When the time runs out, every ball leaves the slow state before the area is hidden.
        for (int i = 0; i < balls.Count; i++) {
            balls [i].OnSlowAreaOut ();
        }
        freezeArea.StopSound ();
        freezeArea.gameObject.SetActive (false);
    }

    #region GetSet

    public int GetCountBlockForTarget () {
        int count = 0;

        for (int i = 0; i < allBlockOnField.Length; i++) {
            // Counts every entry that is not BlockMetal, whether it is alive or not.
            if (!(allBlockOnField [i] is BlockMetal)) {
                count++;
            }
        }

        return count;
    }

    public int GetScore () {
        return score;
    }

    public int GetCountLives () {
        return lives;
    }

    public bool IsLineDraw () {
        return isNewLive;
    }

    #endregion

    /// <summary>
    /// Unity's editor also calls a MonoBehaviour method named Reset when the component is reset in
    /// the Inspector.
    /// </summary>
    private void Reset () {
        StopCoroutine ("SetupFreezeZone");

        // Ends the slow state on every ball and turns every block's trigger off before hiding the
        // freeze area.
        for (int i = 0; i < balls.Count; i++) {
            balls [i].OnSlowAreaOut ();
        }

        for (int i = 0; i < allBlockOnField.Length; i++) {
            allBlockOnField [i].SetTrigger (false);
        }

        freezeArea.StopSound();
        freezeArea.gameObject.SetActive (false);
    }
}
