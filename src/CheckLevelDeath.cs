/*
 * Loads the saved XP and level, computes the XP needed for the current level, and sets a
 * PlayerPrefs flag once that amount is reached.
 */
using UnityEngine;

public class CheckLevelDeath : MonoBehaviour {

    public int xp;
    public int xpRequired;
    public int xpBeforeNextLevel;
    public int actualLevel;
    public int newLevel = 1;

    // Use this for initialization
    void Start() {

        xp = PlayerPrefs.GetInt("XP");
        actualLevel = PlayerPrefs.GetInt("Level");
        if (actualLevel == 0)
        {
            actualLevel = 1;
            PlayerPrefs.SetInt("Level", actualLevel);
        }

        for (int i = 1; i < 31; i++)
        {
            if (actualLevel == i)
            {
                // Required XP grows with the square of the level: level 3 needs 30 * 9 = 270, so
                // with 200 XP, xpBeforeNextLevel is 70.
                xpRequired = 30 * (i * i);
            }
            
        }

        xpBeforeNextLevel = xpRequired - xp;
        CheckLevel();
    }

    private void CheckLevel()
    {
        if (actualLevel == 30)
        {
            return;
        }

        if (xp >= xpRequired)
        {
            Debug.Log("LevelUpConfirmed");
            PlayerPrefs.SetInt("isLevelUp", 1);
        }
    }
}
