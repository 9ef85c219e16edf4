/*
 * Checks once per app session whether the running build is outdated. Start posts the version to an
 * update endpoint, the GetVersion coroutine reads the reply and shows or hides the update panel,
 * and the panel's buttons open a store page or close the panel. A PlayerPrefs flag, shared by
 * Start, CloseUpdatePanel and the quit and pause callbacks, decides whether a later scene load
 * runs the check again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CheckGameVersion : MonoBehaviour
{

    public float versionGame;
    public GameObject panelUpdateGame;
    Text versionText;
    public Text versionGameText;
    private int reloadingMAJ;
    private string updateURL = "http://updates.example/updateGame.php";

    void Start()
    {
        // The flag is 1 after the panel was closed and 0 after a quit or a pause (a mobile app is
        // paused before it is killed). A missing key reads 0, so the first launch always checks.
        reloadingMAJ = PlayerPrefs.GetInt("reloadingMAJ");
        if (versionGameText != null)
        {
            versionGameText.text = "Happy Run Run v" + versionGame + "\n@ValroVan";
        }
        if (reloadingMAJ == 1)
        {
            return;
        }
            // The panel stays hidden while the request is pending, and stays hidden if the request
            // fails.
            panelUpdateGame.SetActive(false);
            WWWForm form = new WWWForm();
            // Invariant culture keeps the decimal point as a dot, so 1.2 is sent as "1.2" even on
            // a locale that would write "1,2".
            form.AddField("version", versionGame.ToString(System.Globalization.CultureInfo.InvariantCulture));
            WWW www = new WWW(updateURL, form);
            StartCoroutine(GetVersion(www));       
    }

    public IEnumerator GetVersion(WWW www)
    {
        // Yielding on the WWW object resumes the coroutine only once the response or an error has
        // arrived.
        yield return www;
        if (www.error != null)
        {
            print("Error getting HighScore :" + www.error);
        }
        else
        {
            string versionneur = www.text;
            // Only the exact body "1" marks the build as outdated; any other text hides the panel.
            if (versionneur == "1")
            {
                panelUpdateGame.SetActive(true);
                Debug.Log("Vous n'êtes pas à jour");

            }
            else
            {
                panelUpdateGame.SetActive(false);
                Debug.Log("T'es à jour poto");
            }
        }
    }

    public void OpenUpdatePage()
    {
        // On a platform not listed below, nothing is opened.
        if (Application.platform == RuntimePlatform.Android)
        {
            string appStoreURL = "http://play.google.com/store/apps/details?id=com.ValroVan.HappyRunRun";
            Application.OpenURL(appStoreURL);
        }
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            string appStoreURL = "https://gamejolt.com/games/happyrunrun/350880";
            Application.OpenURL(appStoreURL);

        }
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            string appStoreURL = "https://gamejolt.com/games/happyrunrun/350880";
            Application.OpenURL(appStoreURL);
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string appStoreURL = "https://gamejolt.com/games/happyrunrun/350880";
            Application.OpenURL(appStoreURL);
            
        }
    }

    public void CloseUpdatePanel()
    {
        panelUpdateGame.SetActive(false);
        PlayerPrefs.SetInt("reloadingMAJ", 1);
    }

    private void OnApplicationQuit()
    {
        PlayerPrefs.SetInt("reloadingMAJ", 0);
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
            PlayerPrefs.SetInt("reloadingMAJ", 0);
    }



}
