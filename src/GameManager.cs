using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scene's single manager of a run: starts it, counts its coins and score, saves both when the
/// runner dies and opens the death menu once the death sequence has played.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Seconds between the death and the death menu, for the fall and the chaser to play.
    /// </summary>
    private const float DEATH_MENU_DELAY = 3f;

    public static GameManager Instance { set; get; }

    public bool isGameStarted;
    public bool IsDead;
    public CameraFollow camstart;
    public GameObject PieceParticle, ExploParticle, zekinoStruggle, Timeline;
    public Text scoreText, coinText;

    private float score;
    private float modifierScore = 1f;
    private int coinScore;

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        // The score grows with time while the run goes on, faster as the runner speeds up.
        if (!isGameStarted || IsDead)
            return;
        score += Time.deltaTime * modifierScore;
        scoreText.text = ((int)score).ToString();
    }

    public void TapToStart()
    {
        // A run starts once, and not again after the runner has died.
        if (isGameStarted || IsDead)
            return;
        isGameStarted = true;
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMotor>().StartRunning();
        camstart.StartFollow();
    }

    public void GetCoin()
    {
        coinScore++;
        coinText.text = coinScore.ToString();
    }

    /// <summary>
    /// PlayerMotor hands its speed above the start speed: 0.5 faster scores 1.5 points a second.
    /// </summary>
    public void UpdateModifier(float modifierAmount)
    {
        modifierScore = 1f + modifierAmount;
    }

    /// <summary>
    /// The run's coins join TotalCoins (a float, as the shops read it) and its score joins XP, which
    /// CheckLevelDeath checks in the death menu.
    /// </summary>
    public void SaveCurrentScores()
    {
        PlayerPrefs.SetFloat("TotalCoins", PlayerPrefs.GetFloat("TotalCoins") + coinScore);
        PlayerPrefs.SetInt("XP", PlayerPrefs.GetInt("XP") + (int)score);
        Invoke("LoadDeathMenu", DEATH_MENU_DELAY);
    }

    private void LoadDeathMenu()
    {
        SceneManager.LoadScene("DeathMenu");
    }
}
