/*
 * Shows the rate-us buttons once the stored launch counter reaches startingAppForRateUS. Until
 * then it hides them and increments the counter on each Awake. RateUsAction plays a click sound
 * and opens the store page for the app's bundle identifier.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateUsManager : Singleton<RateUsManager>
{
    public Button[] rateUsButton;
    public int startingAppForRateUS = 3;

    private void Awake()
    {
        int appCount = PlayerPrefsX.GetInt("countStartingApp", 0);

        // With the default of 3, the first three launches store 1, 2 and 3, and the buttons appear
        // from the fourth launch on, when the counter stops growing.
        if (appCount >= startingAppForRateUS)
        {
            for (int i=0;i< rateUsButton.Length;i++)
            { 
                rateUsButton[i].gameObject.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < rateUsButton.Length; i++)
            {
                rateUsButton[i].gameObject.SetActive(false);
            }
            appCount++;
            PlayerPrefsX.SetInt("countStartingApp", appCount);
        }
    }

    public void RateUsAction()
    {
        SingletonPrefab<SoundManager>.Instance.PlayMenuClickSound();
        Application.OpenURL("http://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);
    }
}
