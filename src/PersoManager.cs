/*
 * Shows the selected character in the menu. It picks the listed Perso whose name matches
 * ActualPerso, sets the avatar image and spawns the prefab under this object. Its own
 * FirstPlayPerso flag, set here, defaults the choice to "Leon" once, apart from the loader's
 * FirstPlay key.
 */
using UnityEngine;
using UnityEngine.UI;
public class PersoManager : MonoBehaviour
{
    public Perso[] listPerso;
    public string getPerso;
    public Perso currentPerso;
    public Perso selectedPerso;
    public Image currentAvatar;

    // Start is called before the first frame update
    void Awake()
    {
        getPerso = PlayerPrefs.GetString("ActualPerso");
        if (PlayerPrefs.GetInt("FirstPlayPerso") == 0)
        {
            getPerso = "Leon";
            PlayerPrefs.SetString("ActualPerso", "Leon");
            PlayerPrefs.SetInt("FirstPlayPerso", 1);

            if(Application.platform == RuntimePlatform.WindowsPlayer)
            {
                // On the Windows standalone player two characters are marked unlocked on first
                // run.
                PlayerPrefs.SetInt("Oroboy_unlock", 1);
                PlayerPrefs.SetInt("Beynal_unlock", 1);
            }
        }

        foreach (Perso perso in listPerso)
        {
            if (perso.Name == getPerso)
            {
                selectedPerso = perso;
                currentAvatar.sprite = perso.Avatar;
            }
        }

        // Spawned at a fixed world point; assigning transform.parent keeps that world position.
        currentPerso.PersoPrefab = Instantiate(selectedPerso.PersoPrefab, new Vector3 (0.0f, -1.82f, -2.91f), Quaternion.identity);
        currentPerso.PersoPrefab.transform.parent = this.transform;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

/// <summary>
/// Holds shop data for a buyable character; being serializable lets arrays of it show in the
/// Inspector.
/// </summary>
[System.Serializable]
public class PersoBuy
{
    public string Name;
    public string Pseudo;
    public Sprite PersoImg;
    public Sprite icon;
    public bool Special;
    public int Price;
    public bool hasBuyed;
}
