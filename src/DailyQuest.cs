/*
 * Runs a five-day login-reward streak kept in PlayerPrefs. Awake locks every day button and
 * collect button, then compares today's date with the stored LastPlayDate. A first run or a new
 * calendar day opens the reward panel, updates the streak count CumulDay and calls ShowRewards,
 * which unlocks only the day that matches CumulDay. Each GetReward method, wired to a collect
 * button, adds that day's coins and items to PlayerPrefs and locks its button. Close_Daily hides
 * the panel and resumes time, and a panel closed on day 5 resets the streak so the cycle begins
 * again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DailyQuest : MonoBehaviour
{    
    /// <summary>
    /// Scratch copies of PlayerPrefs counts, read and rewritten inside each reward method.
    /// </summary>
    int nbMystery;
    int allCoins;
    int nbAlloco;
    int nbDepartRapide;

    public GameObject PanelDailyReward;

    /// <summary>
    /// Day buttons, highlight objects and collect buttons are numbered 1 to 5 by streak day;
    /// ShowRewards enables the ones for the current day.
    /// </summary>
    public GameObject Day1;
    public GameObject Day2;
    public GameObject Day3;
    public GameObject Day4;
    public GameObject Day5;

    public GameObject Lum1;
    public GameObject Lum2;
    public GameObject Lum3;
    public GameObject Lum4;
    public GameObject Lum5;

    public Button collecter01;
    public Button collecter02;
    public Button collecter03;
    public Button collecter04;
    public Button collecter05;

    /// <summary>
    /// LastPlayDate holds DateTime.Now.Date turned into text with the current culture. Awake parses
    /// it back with Convert.ToDateTime and also compares it as plain text with today's string.
    /// </summary>
    public string lastPlayDate;
    public string timeSpan;
    /// <summary>
    /// Only the first-run branch writes LastPlayDay and later days leave it unchanged, so here it
    /// acts as a first-run marker alongside the empty date.
    /// </summary>
    public int lastPlayDay;
    public int cumulDay;

    public DOTweenAnimation DotweenDebug;
    public Text DebugReward;


    private void Awake()
    {
        // Every day starts locked with its tween rewound; the branches below unlock only the
        // current day.
        Day1.GetComponent<Button>().interactable = false;
        Day2.GetComponent<Button>().interactable = false;
        Day3.GetComponent<Button>().interactable = false;
        Day4.GetComponent<Button>().interactable = false;
        Day5.GetComponent<Button>().interactable = false;
        Day1.GetComponent<DOTweenAnimation>().DORewind();
        Day2.GetComponent<DOTweenAnimation>().DORewind();
        Day3.GetComponent<DOTweenAnimation>().DORewind();
        Day4.GetComponent<DOTweenAnimation>().DORewind();
        Day5.GetComponent<DOTweenAnimation>().DORewind();

        collecter01.interactable = false;
        collecter02.interactable = false;
        collecter03.interactable = false;
        collecter04.interactable = false;
        collecter05.interactable = false;



        lastPlayDate = PlayerPrefs.GetString("LastPlayDate");
        lastPlayDay = PlayerPrefs.GetInt("LastPlayDay");
        cumulDay = PlayerPrefs.GetInt("CumulDay");

        // A missing date means a first run, which starts the streak at day 1. CumulDay 0 is the
        // cycle closed on day 5.
        if (lastPlayDate == string.Empty || lastPlayDay == 0)
        {
            PanelDailyReward.SetActive(true);


            Day1.GetComponent<Button>().interactable = true;
            Day1.GetComponent<DOTweenAnimation>().DORestart();

            collecter01.interactable = true;

            // RestartBool set to 1 freezes game time while the panel is open; Close_Daily sets
            // timeScale back to 1.
            int restBool = PlayerPrefs.GetInt("RestartBool");
            if (restBool == 1)
            {
                Time.timeScale = 0;
            }

            // Today's date at midnight, so any later launch on the same day produces the identical
            // string.
            lastPlayDate = System.Convert.ToString(System.DateTime.Now.Date);
            PlayerPrefs.SetString("LastPlayDate", lastPlayDate);

            lastPlayDay = System.DateTime.Now.Day;
            PlayerPrefs.SetInt("LastPlayDay", lastPlayDay);

            cumulDay = 1;
            PlayerPrefs.SetInt("CumulDay", cumulDay);

            // Day 1 is already unlocked above; ShowRewards does that again and also lights Lum1.
            ShowRewards();

            return;
        }

        // diff is kept only as text in timeSpan; the day count that drives the streak comes from
        // ts below.
        System.DateTime date1 = System.DateTime.Now;
        System.TimeSpan diff = date1.Subtract(System.Convert.ToDateTime(lastPlayDate));
        timeSpan = diff.ToString();

        string nowString = System.Convert.ToString(System.DateTime.Now.Date);

        // Because the dates are compared as text, any change of calendar date, forward or back,
        // opens the panel and saves today as the new LastPlayDate.
        if (nowString != lastPlayDate)
        {
            Debug.Log("Welcome back, here's a prize for you!");

            PanelDailyReward.SetActive(true);

            // Same pause rule as on a first run.
            int restBool = PlayerPrefs.GetInt("RestartBool");
            if (restBool == 1)
            {
                Time.timeScale = 0;
            }

            System.DateTime dt = System.Convert.ToDateTime(lastPlayDate);
            // Both dates are midnights, so TotalDays is a whole number. Last play on the 3rd and
            // now the 4th gives 1, and the streak grows, from day 5 back to day 1. Now the 6th
            // gives 3, and the streak restarts at 1. A value of 0 or less leaves CumulDay as it was.
            System.TimeSpan ts = System.DateTime.Now.Date - dt;

            if (ts.TotalDays == 1)
            {
                cumulDay = PlayerPrefs.GetInt("CumulDay") % 5;
                cumulDay++;
                PlayerPrefs.SetInt("CumulDay", cumulDay);
            }
            if (ts.TotalDays > 1)
            {
                cumulDay = 1;
                PlayerPrefs.SetInt("CumulDay", cumulDay);
            }

            lastPlayDate = System.Convert.ToString(System.DateTime.Now.Date);
            PlayerPrefs.SetString("LastPlayDate", lastPlayDate);

            ShowRewards();
        }
        else
        {
            // Already seen today, so there is no panel and no reward.
            PanelDailyReward.SetActive(false);
        }
    }

    void ShowRewards()
    {
        // Reads CumulDay back from PlayerPrefs, so callers must save it first; a value outside 1
        // to 5, such as 0, unlocks nothing.
        cumulDay = PlayerPrefs.GetInt("CumulDay");
        if(cumulDay == 1)
        {
            Day1.GetComponent<Button>().interactable = true;
            Day1.GetComponent<DOTweenAnimation>().DORestart();
            Lum1.SetActive(true);
            collecter01.interactable = true;
            Debug.Log("Cumul Days : " + cumulDay);
        }
        if (cumulDay == 2)
        {
            Day2.GetComponent<Button>().interactable = true;
            Day2.GetComponent<DOTweenAnimation>().DORestart();
            Lum2.SetActive(true);
            collecter02.interactable = true;
            Debug.Log("Cumul Days : " + cumulDay);
        }
        if (cumulDay == 3)
        {
            Day3.GetComponent<Button>().interactable = true;
            Day3.GetComponent<DOTweenAnimation>().DORestart();
            Lum3.SetActive(true);
            collecter03.interactable = true;
            Debug.Log("Cumul Days : " + cumulDay);
        }
        if (cumulDay == 4)
        {
            Day4.GetComponent<Button>().interactable = true;
            Day4.GetComponent<DOTweenAnimation>().DORestart();
            Lum4.SetActive(true);
            collecter04.interactable = true;
            Debug.Log("Cumul Days : " + cumulDay);
        }
        if (cumulDay == 5)
        {
            Day5.GetComponent<Button>().interactable = true;
            Day5.GetComponent<DOTweenAnimation>().DORestart();
            Lum5.SetActive(true);
            collecter05.interactable = true;
            Debug.Log("Cumul Days : " + cumulDay);
        }
    }

    public void GetReward01()
    {
        FindObjectOfType<AudioManager>().Play("Click");
        FindObjectOfType<AudioManager>().Play("DailyClaim");
        // TotalCoins is saved as a float but added as an int, so any fraction is dropped: 1200.7
        // is read as 1200, plus 500 gives 1700, stored as 1700.
        allCoins = (int)PlayerPrefs.GetFloat("TotalCoins");
        int newTotal = (allCoins + 500);
        PlayerPrefs.SetFloat("TotalCoins", newTotal);
        DotweenDebug.DORestartById("MoveDebug");
        // Locking the collect button allows one claim each time the panel is shown; the day button
        // itself stays interactable.
        collecter01.interactable = false;
        DebugReward.text = "Vous venez de recevoir 500 pièces ! Revenez Demain pour en avoir plus !";
    }
    public void GetReward02()
    {
        FindObjectOfType<AudioManager>().Play("Click");
        FindObjectOfType<AudioManager>().Play("DailyClaim");
        allCoins = (int)PlayerPrefs.GetFloat("TotalCoins");
        int newTotal = (allCoins + 1500);
        PlayerPrefs.SetFloat("TotalCoins", newTotal);
        DotweenDebug.DORestartById("MoveDebug");
        collecter02.interactable = false;
        DebugReward.text = "Vous venez de recevoir 1500 pièces ! Revenez Demain pour en avoir plus !";
    }
    public void GetReward03()
    {
        FindObjectOfType<AudioManager>().Play("Click");
        FindObjectOfType<AudioManager>().Play("DailyClaim");
        allCoins = (int)PlayerPrefs.GetFloat("TotalCoins");
        int newTotal = (allCoins + 2000);
        PlayerPrefs.SetFloat("TotalCoins", newTotal);
        DotweenDebug.DORestartById("MoveDebug");
        // Day 3 adds one Alloco on top of the coins. Day 4 adds one Alloco and one DepartRapide,
        // and day 5 adds three Alloco and one DepartRapide along with 3000 coins.
        nbAlloco = PlayerPrefs.GetInt("Alloco");
        nbAlloco = (nbAlloco + 1);
        PlayerPrefs.SetInt("Alloco", nbAlloco);
        collecter03.interactable = false;
        DebugReward.text = "Vous venez de recevoir 2000 pièces et 1 Éléphranc ! Revenez Demain pour plus !";
    }
    public void GetReward04()
    {
        FindObjectOfType<AudioManager>().Play("Click");
        FindObjectOfType<AudioManager>().Play("DailyClaim");
        allCoins = (int)PlayerPrefs.GetFloat("TotalCoins");
        int newTotal = (allCoins + 2000);
        PlayerPrefs.SetFloat("TotalCoins", newTotal);
        DotweenDebug.DORestartById("MoveDebug");
        nbAlloco = PlayerPrefs.GetInt("Alloco");
        nbAlloco = (nbAlloco + 1);
        PlayerPrefs.SetInt("Alloco", nbAlloco);
        nbDepartRapide = PlayerPrefs.GetInt("DepartRapide");
        nbDepartRapide = (nbDepartRapide + 1);
        PlayerPrefs.SetInt("DepartRapide", nbDepartRapide);
        collecter04.interactable = false;
        DebugReward.text = "Vous venez de recevoir 2000 pièces, 1 Éléphranc et 1 Départ Rapide ! Revenez Demain !";
    }
    public void GetReward05()
    {
        FindObjectOfType<AudioManager>().Play("Click");
        // Day 5 plays its own claim sound.
        FindObjectOfType<AudioManager>().Play("DailyClaim5");
        allCoins = (int)PlayerPrefs.GetFloat("TotalCoins");
        int newTotal = (allCoins + 3000);
        PlayerPrefs.SetFloat("TotalCoins", newTotal);
        DotweenDebug.DORestartById("MoveDebug");
        nbAlloco = PlayerPrefs.GetInt("Alloco");
        nbAlloco = (nbAlloco + 3);
        PlayerPrefs.SetInt("Alloco", nbAlloco);
        nbDepartRapide = PlayerPrefs.GetInt("DepartRapide");
        nbDepartRapide = (nbDepartRapide + 1);
        PlayerPrefs.SetInt("DepartRapide", nbDepartRapide);
        collecter05.interactable = false;
        DebugReward.text = "Vous venez de recevoir 3000 pièces, 3 Éléphrancs et 1 Départ Rapide !";
    }

    /// <summary>
    /// timeScale is restored to 1 even when the panel did not pause the game. Closed on day 5, the
    /// streak is saved as 0, so the next day is day 1.
    /// </summary>
    public void Close_Daily()
    {
        FindObjectOfType<AudioManager>().Play("Click");
        PanelDailyReward.SetActive(false);
        Time.timeScale = 1;
        // cumulDay is the value Awake or ShowRewards last set, so closing on day 5 resets the
        // streak even if nothing was claimed.
        if(cumulDay == 5)
        {
            cumulDay = 0;
            PlayerPrefs.SetInt("CumulDay", cumulDay);
        }
    }
}
