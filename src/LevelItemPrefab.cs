/*
 * Shows one level-list entry. UpdateLevelInfo sets every label to the 1-based level number,
 * colours stars from LevelManager's count and sets the selected look. Only for Unlock status does
 * it make the Button play a click sound and select the level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using SmartLocalization;

public class LevelItemPrefab : MonoBehaviour {
	public Text[] levelTexts;
	public GameObject unlockPart;
	public GameObject lockPart;
	public GameObject activePart;
	public GameObject passivePart;
	public Image[] stars;
	public Color starActiveColor;
	public Color starPassiveColor;

	[HideInInspector]
	public int indexLevel;
	[HideInInspector]
	public StatusLevel statusLevel;
	public void UpdateLevelInfo(int _indexLevel, StatusLevel _statusLevel, bool active)
	{
		indexLevel = _indexLevel;
		statusLevel = _statusLevel;
		for(int i = 0 ; i < levelTexts.Length; i++)
		{
			levelTexts [i].text = (indexLevel + 1).ToString ();
		}

		int countStars = Singleton<LevelManager>.Instance.GetCountStars (indexLevel);
		for (int i = 0; i < stars.Length; i++)
		{
			// With a count of 2 and three stars, indices 0 and 1 get the active colour and index 2
			// the passive one.
			stars [i].color = i < countStars ? starActiveColor : starPassiveColor;
		}

		SetSelectedView (active);

		Button button = GetComponent<Button> ();
		// Drops handlers from earlier calls, so a reused item doesn't also fire for its old level,
		// or fire at all once locked.
		button.onClick.RemoveAllListeners ();

		switch (statusLevel) {
		case StatusLevel.Unlock:
			unlockPart.SetActive (true);
			lockPart.SetActive (false);

			button.onClick.AddListener (delegate {
				SingletonPrefab<SoundManager>.Instance.PlayMenuClickSound();
				Singleton<LevelManager>.Instance.ChoseLevelSelectLevelPanel(indexLevel);
			});
			break;
		default:
			unlockPart.SetActive (false);
			lockPart.SetActive (true);
			break;
		}
	}

	public void SetSelectedView(bool value)
	{
		activePart.SetActive (value);
		passivePart.SetActive (!value);
	}
}
