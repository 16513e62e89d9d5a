/*
 * Holds the campaign and challenge level lists and stores progress in PlayerPrefsX under
 * "selectedLevel", "levelInfo_" plus an index, and "starsInfoLevel_" plus an index. It also builds
 * the level-select list and keeps track of which entry is selected.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LevelManager : Singleton<LevelManager>
{
    [Header("Разница в порядке уровней, в кампании - по количеству блоков, в челендже - по ширине уровня")]
    public LevelData[] levelData;
    public LevelData[] challengeLevelData;
    public RectTransform selectLevelContainer;
    public GameObject levelItemPrefab;

    private List<LevelItemPrefab> cachedLevelItems;

    [ContextMenu("Sort Frames by Number name")]
    void DoSortFrames()
    {
        Array.Sort(levelData, (a, b) => Utils.ExtractNumber(a.name).CompareTo(Utils.ExtractNumber(b.name)));
    }

    #region GetLevel
    public GameObject GetLevelPrefab(int selectedLevel)
    {
        if(GameplayManager.Instance.gameType == GameType.Challenge)
        {
            // Out-of-range indexes are clamped. With 5 challenge levels, index 9 returns level 4
            // and index -1 returns level 0.
            selectedLevel = Mathf.Clamp(selectedLevel, 0, challengeLevelData.Length - 1);
            return challengeLevelData[selectedLevel].gameObject;
        }
        selectedLevel = Mathf.Clamp(selectedLevel, 0, levelData.Length - 1);
        return levelData[selectedLevel].gameObject;
    }

    public GameObject GetBlocksChallenge(int level)
    {
        level = Mathf.Clamp(level, 0, challengeLevelData.Length - 1);
        return challengeLevelData[level].blockPrefab;
    }
    #endregion

    public string GetTarget(int indexLevel)
    {
        // The index is used directly on the campaign array, with no clamping.
        return levelData[indexLevel].target.ToString();
    }

    public void InitSelectLevelItems()
    {
        // In godmode every level is saved as unlocked before the statuses are read below, so all
        // entries appear unlocked.
        if (CyneVik.GameConstructor.GameConstructor.Instance.godmode)
        {
            for (int i = 0; i < levelData.Length; i++)
            {
                UnlockLevel(i);
            }
        }
        Utils.ClearTransform(selectLevelContainer);

        // The list is rebuilt here, and ChoseLevelSelectLevelPanel relies on it having been filled
        // first.
        cachedLevelItems = new List<LevelItemPrefab>();

        int selectedLevel = PlayerPrefsX.GetInt("selectedLevel", 0);

        for (int i = 0; i < levelData.Length; i++)
        {
            StatusLevel status = GetLevelStatus(i);

            GameObject item = Instantiate(levelItemPrefab, Vector3.zero, Quaternion.identity);
            item.transform.SetParent(selectLevelContainer, false);
            var levelItem = item.GetComponentInChildren<LevelItemPrefab>();
            bool isSelected = (i == selectedLevel);

            levelItem.UpdateLevelInfo(i, status, isSelected);

            cachedLevelItems.Add(levelItem);
        }
    }


    public void ChoseLevelSelectLevelPanel(int indexLevel)
    {
        PlayerPrefsX.SetInt("selectedLevel", indexLevel);

        for (int i = 0; i < cachedLevelItems.Count; i++)
        {
            // Only the chosen entry is marked selected, and the rest are cleared.
            cachedLevelItems[i].SetSelectedView(i == indexLevel);
        }
    }

    /// <summary>
    /// Unsaved levels default to Unlock for the first level and Lock for all others.
    /// </summary>
    public StatusLevel GetLevelStatus(int indexLevel)
    {
        return (StatusLevel)PlayerPrefsX.GetInt("levelInfo_" + indexLevel, (int)(indexLevel == 0 ? StatusLevel.Unlock : StatusLevel.Lock));
    }

    #region Level
    public void UnlockNextLevel()
    {
        int selectedLevel = PlayerPrefsX.GetInt("selectedLevel", 0);
        // The unlocked index is clamped by UnlockLevel. When the last level is selected, the last
        // level is unlocked again and nothing new opens.
        selectedLevel++;
        UnlockLevel(selectedLevel);
    }

    public void UnlockLevel(int indexLevel)
    {
        int unlockedLevel = Mathf.Clamp(indexLevel, 0, levelData.Length - 1);
        PlayerPrefsX.SetInt("levelInfo_" + unlockedLevel, (int)StatusLevel.Unlock);
    }

    public int GetCountStars(int indexLevel)
    {
        return PlayerPrefsX.GetInt("starsInfoLevel_" + indexLevel, 0);
    }

    public void SetCountStars(int indexLevel, int countStars)
    {
        PlayerPrefsX.SetInt("starsInfoLevel_" + indexLevel, countStars);
    }

    public void SetNextLevel()
    {
        int selectedLevel = PlayerPrefsX.GetInt("selectedLevel", 0);
        // Advancing past the last campaign level keeps the last level selected.
        selectedLevel = Mathf.Clamp(selectedLevel+1, 0, levelData.Length - 1);
        PlayerPrefsX.SetInt("selectedLevel", selectedLevel);
    }
    #endregion
}
