/*
 * Drives the game's UI windows and the HUD text on top of them. Each Open method first closes the
 * main, level-select, game, win, challenge-win, lose and pause windows, then opens one of them, so
 * only one of them shows at a time. The score, level label and life icons read the current mode
 * and level from GameplayManager, LevelManager's saved "selectedLevel" key and LanguageManager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SmartLocalization;
using CyneVik.GameConstructor;

public class HudManager : Singleton<HudManager>
{
    public MenuWindow mainMenuPanel;
    public SelectLevelWindow selectLevelPanel;
    public GameWindow inGamePanel;
    public TargetWindow targetPane;
    public WinWindow winGamePanel;
    public WinChallengeWindow winGameChallengePanel;
    public LoseWindow losePanel;
    public PauseWindow pausePanel;

    [Header("Game field")]
    public Text scoreText;
    public Text levelNumberText;
    public GameObject[] imageLives;

    [Header("Target popup")]
    public RectTransform containerTargets;
    public GameObject companyTargetItem;
    public GameObject challengeTargetItem;

    [Header("Complete challenge popup")]
    public Text scoreCompleteText;
    public Text bestScoreCompleteText;

    [Header("Complete company level popup")]
    public Image[] stars;

    /// <summary>
    /// The target window is not closed here, so it keeps whatever state it had.
    /// </summary>
    private void HideAllPanels()
    {
        mainMenuPanel.CloseWindow();
        selectLevelPanel.CloseWindow();
        winGamePanel.CloseWindow();
        winGameChallengePanel.CloseWindow();
        inGamePanel.CloseWindow();
        losePanel.CloseWindow();
        pausePanel.CloseWindow();
    }

    #region Open Windows

    public void OpenMainMenu()
    {
        HideAllPanels();
        mainMenuPanel.OpenWindow();
    }

    public void OpenFinishPanel(int countStars)
    {
        HideAllPanels();
        SoundManager.Instance.PlayGameWindowsChainsSound();
        winGamePanel.OpenWindow();
        
        // Only stars whose index is below countStars are tweened to white over one second. With
        // three stars and countStars 2, stars 0 and 1 animate and star 2 is left untouched.
        for (int i = 0; i < stars.Length; i++)
        {
            if(i < countStars)
            {
                // A new tween each time the popup opens; it is killed when it completes.
                stars[i].DOColor (Color.white, 1).SetEase(Ease.OutQuad).Restart();
            }
        }
    }

    public void OpenFinishChallengePanel(int score, int bestScore)
    {
        HideAllPanels();
        SoundManager.Instance.PlayGameWindowsChainsSound();
        // The localized font is set before the text so that the label draws the number and the
        // translated "Best" word with the current language's font.
        scoreCompleteText.font = LanguageManager.Instance.GetFont ("Font");
        bestScoreCompleteText.font = LanguageManager.Instance.GetFont ("Font");
        scoreCompleteText.text = score.ToString();
        bestScoreCompleteText.text = LanguageManager.Instance.GetTextValue ("Best") + ": " + bestScore.ToString();
        winGameChallengePanel.OpenWindow();
    }

    public void OpenLosePanel()
    {
        HideAllPanels();
        SoundManager.Instance.PlayGameWindowsChainsSound();
        losePanel.OpenWindow();
    }

    public void OpenPausePanel()
    {
        HideAllPanels();
        SoundManager.Instance.PlayGameWindowsChainsSound();
        pausePanel.OpenWindow();
    }

    public void OpenInGamePanel()
    {
        HideAllPanels();
        inGamePanel.OpenWindow();
    }

    public void UpdateScoreText(int score)
    {
        // In Company mode the label shows progress against the level's block target, for example
        // score 5 with a target of 20 gives "5/20". Challenge mode shows the bare score, and any
        // other game type leaves the label unchanged.
        if(GameplayManager.Instance.gameType == GameType.Company)
        {
            scoreText.text = score + "/" + GameplayManager.Instance.gameField.GetCountBlockForTarget();
        }
        else if (GameplayManager.Instance.gameType == GameType.Challenge)
            scoreText.text = score.ToString();
    }

    public void OpenSelevLevelPanel()
    {
        HideAllPanels();
        selectLevelPanel.OpenWindow();
    }
    
    public void OpenTargetPanel()
    {
        HideAllPanels();
        // The container is emptied first so that reopening the popup shows exactly one target
        // item.
        Utils.ClearTransform(containerTargets);

        if (GameplayManager.Instance.gameType == GameType.Challenge)
        {
            Instantiate(challengeTargetItem, containerTargets, false);
            // Challenge always starts at wave index 0, shown as "Wave 1".
            UpdateLevelNumberText(0);
        }
        else
        {
            // Company mode uses the saved zero-based level index, which UpdateLevelNumberText
            // shows one higher.
            int selectedLevel = PlayerPrefsX.GetInt("selectedLevel", 0);
            var targetItem = Instantiate(companyTargetItem, containerTargets, false);
            targetItem.GetComponent<TargetItem>().SetTargetText(GameplayManager.Instance.gameField.GetCountBlockForTarget().ToString());
            UpdateLevelNumberText (selectedLevel);
        }
        SoundManager.Instance.PlayGameWindowsChainsSound();
        targetPane.OpenWindow();
        // The game window is opened under the target popup, and the target window is not closed by
        // the next HideAllPanels call.
        inGamePanel.OpenWindow();
    }

    public void UpdateLevelNumberText(int numberLevel)
    {
        if (GameplayManager.Instance.gameType == GameType.Challenge)
        {
            string txtValue = LanguageManager.Instance.GetTextValue("Wave");
            // The stored index is zero-based, so index 0 is shown as 1.
            levelNumberText.text = txtValue + " " + (numberLevel + 1).ToString();
        }
        else
        {
            string txtValue = LanguageManager.Instance.GetTextValue("Lvl");
            levelNumberText.text = txtValue + " " + (numberLevel + 1).ToString();
        }
        levelNumberText.font = LanguageManager.Instance.GetFont ("Font");

    }

    public void UpdateCountLives(int lives)
    {
        // Lives are counted down once per icon, so the first `lives` icons are shown and the rest
        // are hidden. With 2 lives and 3 icons, icons 0 and 1 are shown and icon 2 is hidden. A
        // value of zero or less hides them all, and a value above the icon count shows them all.
        for (int i = 0; i < imageLives.Length; i++)
        {
            if (lives > 0)
                imageLives[i].SetActive(true);
            else
                imageLives[i].SetActive(false);
            --lives;
        }
    }
    #endregion
}
