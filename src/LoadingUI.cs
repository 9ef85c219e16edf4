/*
 * Waits one second, then loads the scene at sceneIndex asynchronously, moving a slider and a
 * percentage label every frame until the load finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingUI : MonoBehaviour
{
    public GameObject loadingScreen;
    public Slider slider;
    public Text progressText;
    public int sceneIndex = 1;
    // Start is called before the first frame update
    void Start()
    {
        Invoke("LoadLevel", 1f);
    }

    public void LoadLevel()
    {
        StartCoroutine(LoadAsynchronously(sceneIndex));
    }

    IEnumerator LoadAsynchronously(int sceneIndex)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneIndex);

        while (!operation.isDone)
        {
            // Progress stops at 0.9 until activation, so 0.9 maps to 1 and shows "100%".
            float progress = Mathf.Clamp01(operation.progress / 0.9f);
            float iProgress = progress * 100f;
            slider.value = progress;
            progressText.text = (int)(iProgress) + "%";
            Debug.Log(progressText.text);
            yield return null;
        }
    }
}
