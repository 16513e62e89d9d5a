/*
 * Holds the game state and type and runs the side effects of each state change. Menu states clear
 * the field and open panels, and ShowTarget builds a level and picks its background. Win and Lose
 * run coroutines that fade out, save results and open the end panels. Pause stops time, while
 * RestartGame and ResumeGame set Play directly, skipping ChangeState's side effects.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using CyneVik.GameConstructor;

public class GameplayManager : Singleton<GameplayManager> {

    public Gamefield gameField;
    public GameState gameState;
    public GameType gameType;

    private void Awake () {
        ConfigGame ();
    }

    private void ConfigGame () {
        // Caps the frame rate at 60 and keeps the screen from sleeping.
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    private void Start () {
        // Test mode skips the menus and goes straight to ShowTarget, which builds the field.
        if (SingletonPrefab<GameConstructor>.Instance.testmode) {
            ChangeState(GameState.ShowTarget);
        } else {
            ChangeState(GameState.MainMenu);
        }
    }

    public void RestartGame () {
        // The time scale is restored first, since pausing sets it to 0.
        Time.timeScale = 1;
        StartCoroutine (RestartGameCourutine ());
    }

    IEnumerator RestartGameCourutine () {
        // Waiting for the end of the frame lets the current frame finish before the field is
        // rebuilt.
        yield return new WaitForEndOfFrame ();
        StartCoroutine (SingletonPrefab<MusicManager>.Instance.FadeIn ());

        gameField.StartGame ();
        gameState = GameState.Play;
        Singleton<HudManager>.Instance.inGamePanel.OpenWindow();
    }

    public void NextLevel () {
        Singleton<LevelManager>.Instance.SetNextLevel ();
        ChangeState (GameState.ShowTarget);
    }

    public void PauseGame () {
        Time.timeScale = 0;
    }

    /// <summary>
    /// Leaves the time scale alone; UnpausedGame restores it.
    /// </summary>
    public void ResumeGame () {
        gameState = GameState.Play;
        Singleton<HudManager>.Instance.inGamePanel.OpenWindow();
    }

    public void ChangeStateOnPlay () {
        ChangeState(GameState.Play);
    }

    public void UnpausedGame () {
        Time.timeScale = 1;
    }

    public void ChangeType (GameType target) {
        gameType = target;
    }

    public void ChangeState (GameState state) {
        // Asking for the current state does nothing, so no state's actions run twice in a row.
        if (gameState != state) {
            gameState = state;

            switch (gameState) {
                case GameState.None:
                    break;
                case GameState.MainMenu:
                    StartCoroutine (SingletonPrefab<MusicManager>.Instance.FadeIn ());
                    // Leaving to a menu removes every child of the field, so the next game builds
                    // a new one.
                    Utils.ClearTransform (gameField.transform);
                    SingletonPrefab<SoundManager>.Instance.PlayOpenMainMenuSound ();
                    Singleton<HudManager>.Instance.OpenMainMenu ();
                    break;

                case GameState.SelectLevel:
                    StartCoroutine (SingletonPrefab<MusicManager>.Instance.FadeIn ());
                    Utils.ClearTransform (gameField.transform);
                    SingletonPrefab<SoundManager>.Instance.PlayOpenSelectLevelSound ();
                    Singleton<LevelManager>.Instance.InitSelectLevelItems ();
                    Singleton<HudManager>.Instance.OpenSelevLevelPanel();
                    break;

                case GameState.Win:
                    StartCoroutine (FinishAction ());
                    break;

                case GameState.Lose:
                    StartCoroutine (LoseAction ());
                    break;

                case GameState.Play:
                    break;

                case GameState.Pause:
                    Singleton<HudManager>.Instance.OpenPausePanel();
                    PauseGame ();
                    break;

                case GameState.ShowTarget:

                    AdManager.Instance.ShowVideoSkippableOrFull();

                    StartCoroutine(SingletonPrefab<MusicManager>.Instance.NextMusic());
                    gameField.StartGame ();
                    Singleton<HudManager>.Instance.OpenTargetPanel ();
                    // The background is chosen from the saved selectedLevel, just like the level
                    // itself.
                    Singleton<BackgroundManager>.Instance.UpdateBackground_OnLevelStart();
                    break;
            }
        }
    }

    IEnumerator FinishAction () {
        // All sprite fades are inserted at time 0, so every ball fades out together over 0.5
        // seconds.
        Sequence ballFadeSequence = DOTween.Sequence ();
        for (int iBall = 0; iBall < gameField.balls.Count; iBall++)
        {

            for (int iSprite = 0; iSprite < gameField.balls[iBall].ballSprites.Length; iSprite++)
            {
                gameField.balls[iBall].HideAllParticles();
                // A copy of the loop index, so each callback makes its own ball kinematic rather
                // than reading iBall after the loop has ended.
                int tempIterator = iBall;
                ballFadeSequence.Insert(0, gameField.balls[iBall].ballSprites[iSprite].DOFade(0, 0.5f)
                    .OnComplete(() => { gameField.balls[tempIterator].GetComponent<Rigidbody>().isKinematic = true; }));
            }
            ballFadeSequence.Play();
        }

        yield return ballFadeSequence.WaitForCompletion();

        yield return StartCoroutine (SingletonPrefab<MusicManager>.Instance.FadeOut ());

        if (gameType == GameType.Challenge) {
            int score = gameField.GetScore ();
            int bestScore = PlayerPrefsX.GetInt ("bestScoreChallenge", 0);
            // A tie still writes the best score, rewriting the same value.
            if (score >= bestScore) {
                bestScore = score;
                PlayerPrefsX.SetInt ("bestScoreChallenge", bestScore);
            }
            Singleton<HudManager>.Instance.OpenFinishChallengePanel (score, bestScore);
        } else {

            // Stars equal the lives left: finishing with 2 lives gives 2 stars, which are saved
            // only if not fewer than the stored count.
            int countStars = gameField.GetCountLives ();
            int selectedLevel = PlayerPrefsX.GetInt ("selectedLevel", 0);

            int countStarsLater = Singleton<LevelManager>.Instance.GetCountStars (selectedLevel);

            if (countStars >= countStarsLater) {
                Singleton<LevelManager>.Instance.SetCountStars (selectedLevel, countStars);
            }
            // The next level is unlocked on every classic win, whatever the stars.
            Singleton<LevelManager>.Instance.UnlockNextLevel ();

            Singleton<HudManager>.Instance.OpenFinishPanel (countStars);
        }
        // The finish sound plays one second after the panel opens, in scaled time.
        yield return new WaitForSeconds (1.0f);

        SingletonPrefab<SoundManager>.Instance.PlayFinishSound ();
    }

    IEnumerator LoseAction () {
        // The music fades out fully before the lose panel opens.
        yield return StartCoroutine (SingletonPrefab<MusicManager>.Instance.FadeOut ());
        Singleton<HudManager>.Instance.OpenLosePanel ();

        yield return new WaitForSeconds (1.0f);

        SingletonPrefab<SoundManager>.Instance.PlayLoseSound ();

    }

}
