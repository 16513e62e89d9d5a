/*
 * Shows a background sprite from the constructor's list: the saved one at start, then one chosen
 * from the selected level on each level start, which is saved again.
 */
using UnityEngine;
using UnityEngine.UI;
using CyneVik.GameConstructor;

public class BackgroundManager : Singleton<BackgroundManager> {

    public Image backgroundImage;

	private void Start () {

        int selectedBackground = PlayerPrefsX.GetInt("lastUsedBackground", 0);
        backgroundImage.sprite = SingletonPrefab<GameConstructor>.Instance.backgrounds[selectedBackground];

    }

    public void UpdateBackground_OnLevelStart () {
        int selectedLevel = PlayerPrefsX.GetInt("selectedLevel", 0);

        // Level 6 gives 6 % 4 = 2, so levels cycle through four backgrounds.
        int backgroundNumberInArray = selectedLevel % 4; //4 = background.Length

        backgroundImage.sprite = SingletonPrefab<GameConstructor>.Instance.backgrounds[backgroundNumberInArray];

        PlayerPrefsX.SetInt("lastUsedBackground", backgroundNumberInArray);
    }
}
