/*
 * Records level progress when the player's car reaches the finish trigger. Progress lives in
 * PlayerPrefs keys that start with the HillClimbing mode name. The code reads ClickedLevel and
 * checks it against the comma-separated PassedLevels list. It then moves ClickedLevel on to the
 * next level and, when the level is new, also appends it to the list and updates CurrentLevel.
 * Last, it sets isParking on the gameScriptHillClimb component of the "game" object.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;


public class Finish : MonoBehaviour {
    private int ToLevel;
    private int LevelNumber;
    private bool isReady = true;

    private void OnTriggerEnter(Collider other)
    {
        // Counts only the first hit from an object whose root is tagged Player, and only while the
        // game object reports no crash.
        if(isReady && !GameObject.Find("game").GetComponent<gameScriptHillClimb>().isCrashed && other.transform.root.tag == "Player")
        {
            // Cleared before any work, so later trigger contacts from the same car do nothing.
            isReady = false;
            string GameModeName = GameModeController.GameModes.HillClimbing.ToString();
            int ClickedLevel = PlayerPrefs.GetInt(GameModeName + "ClickedLevel", 1);
            bool isPassed = false;

            // A level counts as passed only if it matches a whole entry such as "Level_5", since
            // the comparison is exact.
            foreach (string level in PlayerPrefs.GetString(GameModeName + "PassedLevels").Split(','))
            {
                if (level == "Level_" + ClickedLevel)
                {
                    isPassed = true;
                    break;
                }
            }

            // After level 40 the sequence wraps around, so finishing level 40 sends the player to
            // level 1.
            int nextLevel = ClickedLevel + 1 <= 40 ? ClickedLevel + 1  : 1;

            if (!isPassed)
            {
                string levelName = string.Format("Level_{0}", nextLevel);
                // The appended entry is the level just finished, while CurrentLevel below gets the
                // next one. Finishing level 3 appends ",Level_3" and sets CurrentLevel to
                // "Level_4".
                PlayerPrefs.SetString(GameModeName + "PassedLevels", string.Format(PlayerPrefs.GetString(GameModeName + "PassedLevels", "ASD") + ",{0}", ("Level_" + ClickedLevel)));
                PlayerPrefs.SetString(GameModeName + "CurrentLevel", levelName);
                PlayerPrefs.SetInt(GameModeName + "ClickedLevel", nextLevel);
             
            }
            else
            {
                // A replayed level only moves ClickedLevel on and leaves the passed list and
                // CurrentLevel as they were.
                PlayerPrefs.SetInt(GameModeName + "ClickedLevel", nextLevel);
               
            }
            GameObject.Find("game").GetComponent<gameScriptHillClimb>().isParking = true;
        }
    }

    
    /// <summary>
    /// Levels 1-8 come back unchanged. Level 10 gives highestLevel 9, slot 1, so 7.
    /// </summary>
    private int RandomLevel(int level)
    {
        if(level > 8)
        {
            // Level 16 gives (16-1)/8 = 1, so highestLevel is 9.
            int blockIndex = (level-1) / 8;
            int highestLevel = 8 + blockIndex;

            int[] ReplaceTable = new int[] { highestLevel, highestLevel-2, highestLevel-1, highestLevel-2, highestLevel-3, highestLevel-2, highestLevel-1, highestLevel };
            // Multiples of 8 give a remainder of 0 and take the last slot. For level 16, 16%8-1 is
            // -1, so the slot is 7 and the method returns 9.
            int slot = level % 8 -1 < 0 ? 7 : level % 8-1;

            return ReplaceTable[slot];
        }
        else
        {
            return level;
        }
    }
}
