/*
 * Shows a loading screen that reveals a radial indicator after three seconds and, one second
 * later, loads the next scene asynchronously. Each frame it fills a bar image and a percentage
 * label. The first launch goes to scene 3 and records the FirstPlay key, and later launches go to
 * scene 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingCircle : MonoBehaviour
{
    public GameObject loadingScreen;
    public Text progressText;
    public GameObject LoadingBar;
    public GameObject RadialBar;
    public int sceneIndex = 1;

    // Start is called before the first frame update
    void Start()
    {
        RadialBar.SetActive(false);
        Invoke("ShowLoader", 3f);
        Invoke("LoadLevel", 4f);
    }

    public void LoadLevel()
    {
        // A missing FirstPlay key reads as 0, so a fresh install takes this branch once.
        if (PlayerPrefs.GetInt("FirstPlay") == 0)
        {
            sceneIndex = 3;
            StartCoroutine(LoadAsynchronously(sceneIndex));
            PlayerPrefs.SetInt("FirstPlay", 1);
        }
        else
        {
            sceneIndex = 1;
            StartCoroutine(LoadAsynchronously(sceneIndex));
        }
    }

    public void ShowLoader()
    {
        RadialBar.SetActive(true);
    }

    IEnumerator LoadAsynchronously(int sceneIndex)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneIndex);

        while (!operation.isDone)
        {
            // Unity reports load progress only up to 0.9 before activation, so dividing by 0.9
            // rescales it: 0.45 becomes 0.5 and shows "50%".
            float progress = Mathf.Clamp01(operation.progress / 0.9f);
            float iProgress = progress * 100f;
            LoadingBar.GetComponent<Image>().fillAmount = progress;
            progressText.text = (int)(iProgress) + "%";
            Debug.Log(progressText.text);
            yield return null;
        }
    }
}
