/*
 * Spawns the selected character as a child of this object at its position and rotation. It picks
 * the Perso whose name matches the ActualPerso key, forcing "Leon" before the first play.
 */
using UnityEngine;

public class PersoDeathManager : MonoBehaviour
{
    public Perso[] deathPerso;
    public string getPerso;
    public Perso currentPerso;

    public Perso selectedPerso;

    // Start is called before the first frame update
    void Awake()
    {
        getPerso = PlayerPrefs.GetString("ActualPerso");
        if (PlayerPrefs.GetInt("FirstPlay") == 0)
        {
            getPerso = "Leon";
            PlayerPrefs.SetString("ActualPerso", "Leon");
            Debug.Log("First play : " + PlayerPrefs.GetInt("FirstPlay"));
        }

        foreach (Perso perso in deathPerso)
        {
            // With duplicate names the last match wins.
            if (perso.Name == getPerso)
            {
                selectedPerso = perso;
            }
        }
        // The spawned instance replaces the prefab reference stored in currentPerso.
        currentPerso.PersoPrefab = Instantiate(selectedPerso.PersoPrefab, this.transform.position, this.transform.rotation);
        currentPerso.PersoPrefab.transform.parent = this.transform;
    }

    // Update is called once per frame
    void Update()
    {

    }
}

/// <summary>
/// Pairs a character name, matched against ActualPerso, with its prefab and avatar sprite.
/// </summary>
[System.Serializable]
public class Perso
{
    public string Name;
    public GameObject PersoPrefab;
    public Sprite Avatar;
}
