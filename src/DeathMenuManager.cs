using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The death menu's own part, on its GameManager object: the mystery boxes left, the level gained,
/// and the two ways back, to the menu or straight into a new run.
/// </summary>
public class DeathMenuManager : MonoBehaviour
{
    public Text mysteryText;

    void Start()
    {
        RefreshMysteryText();
    }

    /// <summary>
    /// CheckLevelDeath flags isLevelUp once XP reaches the level's requirement; the flag is taken
    /// here: the level goes up by one and the flag clears.
    /// </summary>
    void Update()
    {
        if (PlayerPrefs.GetInt("isLevelUp") == 1)
        {
            PlayerPrefs.SetInt("isLevelUp", 0);
            PlayerPrefs.SetInt("Level", PlayerPrefs.GetInt("Level") + 1);
            Debug.Log("Niveau " + PlayerPrefs.GetInt("Level") + " atteint !");
        }
    }

    public void RefreshMysteryText()
    {
        mysteryText.text = PlayerPrefs.GetInt("MysteryBox").ToString();
    }

    public void BackToMenu()
    {
        SceneManager.LoadScene("GameScene");
    }

    /// <summary>
    /// RestartBool makes PlayerMotor start the new run at once, and DailyQuest pause it if its
    /// panel opens.
    /// </summary>
    public void Replay()
    {
        PlayerPrefs.SetInt("RestartBool", 1);
        SceneManager.LoadScene("GameScene");
    }
}
