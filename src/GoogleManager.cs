/*
 * Sets up and activates the Play Games platform on Awake and signs the local user in, only logging
 * the result. OpenLeaderBoard reports the field's current score and shows the leaderboard if the
 * report succeeds. Either way, it then switches to the main menu.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GoogleManager : Singleton<GoogleManager>
{
    void Awake()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);

        PlayGamesPlatform.DebugLogEnabled = true;

        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();

        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                Debug.Log("!Google play api auth success");

            }
            else
            {
                Debug.Log("!Google play api auth failure");
            }
        });
    }

    public void OpenLeaderBoard()
    {   
        Social.ReportScore(Singleton<GameplayManager>.Instance.gameField.GetScore(), "YOUR_LEADERBOARD_ID", success => { 
            if (success)
            {
                PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
            }

            // Runs inside the callback, after the score report finishes.
            Singleton<GameplayManager>.Instance.ChangeState(GameState.MainMenu);

        });
      
        
    }

}
