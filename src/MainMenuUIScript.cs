/*
 * Opens menu panels on button clicks with a click sound. Inside GameScene it pauses the scene's
 * timeline while a panel is open and resumes it when one is closed. It also stores the chosen run
 * orientation in the OrientationType key and restores the dropdown from it on start.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuUIScript : MonoBehaviour
{
    //Public variables
    public GameObject Panel_Perso;
    public GameObject Panel_Shop;
    public GameObject Panel_Rank;
    public GameObject Panel_Settings;
    public GameObject Panel_CoFacebook;
    public Dropdown CourirDropDown;

    private PlayableDirector tim;

    //Functions
    private void Start()
    {
        Scene scene = SceneManager.GetSceneByName("GameScene");
        // Outside GameScene the timeline reference stays null, so the pause and play calls below
        // are skipped.
        if (SceneManager.GetActiveScene() == scene)
        {
            tim = GameManager.Instance.Timeline.GetComponent<PlayableDirector>();
        }
        if(PlayerPrefs.GetInt("OrientationType") == 1)
        {
            // Only stored value 1 is restored; any other value leaves the dropdown at its default.
            CourirDropDown.value = 1;
        }
    }
    public void ShowPanel_Perso()
    {
        FindObjectOfType<AudioManager>().Play("Click");
        Panel_Perso.SetActive(true);
        if (tim != null) { tim.Pause(); }

    }
    public void ShowPanel_Shop()
    {
        FindObjectOfType<AudioManager>().Play("Click");
        Panel_Shop.SetActive(true);
        if (tim != null) { tim.Pause(); }


    }
    public void ShowPanel_Rank()
    {
        FindObjectOfType<AudioManager>().Play("Click");
        Panel_Rank.SetActive(true);
        if (tim != null) { tim.Pause(); }
    }

    public void ShowPanel_Settings()
    {
        FindObjectOfType<AudioManager>().Play("Click");
        Panel_Settings.SetActive(true);
        if (tim != null) { tim.Pause(); }


    }

    public void ShowPanel_CoFacebook()
    {
        FindObjectOfType<AudioManager>().Play("Click");
        Panel_CoFacebook.SetActive(true);
        if (tim != null)
        {
            tim.Pause();

        }


    }

    public void Close_Panel(string panelName)
    {
        FindObjectOfType<AudioManager>().Play("Click");
        // GameObject.Find matches by name among active objects only, so the panel must be open and
        // uniquely named. The timeline resumes on any close, even while other panels remain open.
        GameObject temp = GameObject.Find(panelName);
        temp.SetActive(false);
        if (tim != null)
        {
            tim.Play();
        }
    }


    public void ModeCourir()
    {
        // Matches the visible option text, so renaming "Portrait" or "Paysage" in the dropdown
        // stops the setting from being saved.
        if(CourirDropDown.options[CourirDropDown.value].text == "Portrait")
        {
            PlayerPrefs.SetInt("OrientationType", 1);
            Debug.Log("Mode changed !");
        }

        if (CourirDropDown.options[CourirDropDown.value].text == "Paysage")
        {
            PlayerPrefs.SetInt("OrientationType", 0);
        }

    }

}
