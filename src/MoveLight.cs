/*
 * Once the game has started, schedules a 0.3-second DOTween rotation of this light to a fixed
 * angle 1.1 seconds later.
 */
using UnityEngine;
using DG.Tweening;

public class MoveLight : MonoBehaviour
{
    void StartLight()
    {
        transform.DORotate(new Vector3(16.625f, 404.000f, 16.114f), 0.3f);
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.Instance.isGameStarted)
        {
            Invoke("StartLight", 1.1f); 
        }
    }
}
