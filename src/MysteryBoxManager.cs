using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Reads saved counts from PlayerPrefs. Each opening removes one box and saves one random reward
/// immediately.
/// </summary>
public class MysteryBoxManager : MonoBehaviour {
    
    private int nbMystery; // Récupère le nombre de box en sauvegarde
    private int allCoins; // Récupère les pièces du joueurs en sauvegarde
    private int nbAlloco;
    private int nbDepartRapide;
    public GameObject Btn_Mystery;
    public GameObject Btn_Mystery2;
    public GameObject MysteryBoxMenu; // Menu qui s'ouvre lorsqu'on ouvre une Box
    public GameObject Money; // Pièces que l'on gagne en récompense de la box
    public GameObject DepartRapide; // Objet que l'on peut gagner
    public GameObject Elephrancs; // Objet que l'on peut gagner
    public GameObject slotObject; // Slot qui necessaire pour afficher les objets gagner sur l'interface
    private GameObject currentObject; // Variable qui instantie les prefab en fonction du hasard
    public Text DebugMysteryText; // Interface du menu de la box
    public int tirage;
    // Start is called before the first frame update
    void Start () {
        MysteryBoxMenu.SetActive (false);
        // Coins are saved as a float but handled here as whole numbers.
        allCoins = (int) PlayerPrefs.GetFloat ("TotalCoins");
        nbAlloco = PlayerPrefs.GetInt ("Alloco");
        nbDepartRapide = PlayerPrefs.GetInt ("DepartRapide");
        nbMystery = PlayerPrefs.GetInt ("MysteryBox");
        Btn_Mystery.SetActive (false);
        // The open button stays hidden in portrait mode (OrientationType 1), even when boxes
        // remain.
        if (nbMystery >= 1 && PlayerPrefs.GetInt("OrientationType") != 1) { Btn_Mystery.SetActive (true); }
    }

    public void OnClickMysteryBox () {
        FindObjectOfType<AudioManager>().Play("Click");
        FindObjectOfType<AudioManager>().Play("MysteryOpen");
        // Stays disabled until CloseMystery, so only one box opens per menu visit.
        Btn_Mystery.GetComponent<Button>().interactable = false;
        // Le menu s'active quand on ouvre a box
        allCoins = (int) PlayerPrefs.GetFloat ("TotalCoins");
        // Re-read before use so rewards add to the current saved values rather than those loaded
        // in Start.
        nbAlloco = PlayerPrefs.GetInt ("Alloco");
        nbDepartRapide = PlayerPrefs.GetInt ("DepartRapide");
        nbMystery = PlayerPrefs.GetInt ("MysteryBox");
        nbMystery--; //La box est enlevé
       
        PlayerPrefs.SetInt ("MysteryBox", nbMystery); //On sauvegarde que notre box a été ouverte
        MysteryBoxMenu.SetActive (true);

        //Tirage effectué si l'élément généré est compris dans les conditions
        float rTirage = Random.value;
        // About 20% of draws give an item. Integer Random.Range excludes the maximum, so this
        // gives 3 or 4, and the branch below gives 0, 1 or 2.
        if (rTirage <= 0.2f)
        {
            tirage = Random.Range(3, 5);
        }
        else if (rTirage >0.2f)
        {
            tirage = Random.Range(0, 3);
        }

        if (tirage == 0) { //200 coins gagnées avec instantiation de prefab, sauvegarde
          currentObject = Instantiate (Money, new Vector3 (0, 0, 0), transform.rotation);
          currentObject.transform.parent = slotObject.transform;
          currentObject.transform.localScale = new Vector3 (500, 500, 500);
         
          // Example: 1250 saved coins become 1450.
          int totalMoney = allCoins + 200;
          PlayerPrefs.SetFloat ("TotalCoins", totalMoney);
          DebugMysteryText.text = "Vous avez obtenu : 200 pièces";
        }

        if (tirage == 1) { //500 coins gagnées avec instantiation de prefab, sauvegarde
          currentObject = Instantiate (Money, new Vector3 (0, 0, 0), transform.rotation);
          currentObject.transform.parent = slotObject.transform;
          currentObject.transform.localScale = new Vector3 (500, 500, 500);
  
          int totalMoney = allCoins + 500;
          PlayerPrefs.SetFloat ("TotalCoins",  totalMoney);
          DebugMysteryText.text = "Vous avez obtenu : 500 pièces";
        };

        if (tirage == 2) { //1000 coins gagnées avec instantiation de prefab, sauvegarde
          currentObject = Instantiate (Money, new Vector3 (0, 0, 0), transform.rotation);
          currentObject.transform.parent = slotObject.transform;
          currentObject.transform.localScale = new Vector3 (500, 500, 500);
        
          int totalMoney = allCoins + 1000;
          PlayerPrefs.SetFloat ("TotalCoins", totalMoney);
          DebugMysteryText.text = "Vous avez obtenu : 1000 pièces";
        };

        if (tirage == 3) { //Elephrancs gagné avec instantiation de prefab et sauvegarde
            currentObject = Instantiate (Elephrancs, new Vector3 (0, 0, 0), transform.rotation);
            currentObject.transform.parent = slotObject.transform;
            currentObject.transform.localScale = new Vector3 (500, 500, 500);
         
            nbAlloco++;
            Debug.Log ("Nb d\'Alloco : " + nbAlloco);
            PlayerPrefs.SetInt ("Alloco", nbAlloco);
            DebugMysteryText.text = "Vous avez obtenu : 1 Éléphranc";
        };

        if (tirage == 4) { // Départ Rapide gagné avec instantiation de prefab et sauvegarde
            currentObject = Instantiate (DepartRapide, new Vector3 (0, 0, 0), transform.rotation);
            currentObject.transform.parent = slotObject.transform;
            currentObject.transform.localScale = new Vector3 (500, 500, 500);
          
            nbDepartRapide++;
            Debug.Log ("Nb DepartRapide : " + nbDepartRapide);
            PlayerPrefs.SetInt ("DepartRapide", nbDepartRapide);
             DebugMysteryText.text = "Vous avez obtenu : 1 Départ Rapide";
        }

    }
    /// <summary>
    /// Only the last spawned reward is destroyed. Rewards are already saved when the box opens.
    /// </summary>
    public void CloseMystery () {
        MysteryBoxMenu.SetActive (false);
        Destroy (currentObject); //Detruit les prefabs utilisés sur le menu de la box (si l'élément n'a pas été sauvegardé, il sera perdu)
        // Requires a DeathMenuManager on the GameManager object.
        GameManager.Instance.GetComponent<DeathMenuManager> ().RefreshMysteryText();
        Btn_Mystery.GetComponent<Button>().interactable = true;
        // Once no boxes remain, both the open button and the buy button are hidden.
        if (nbMystery < 1) { //Si plus de boxes dispo, on désactive le bouton d'ouverture, ainsi que le  bouton pour en re-acheter
            Btn_Mystery.SetActive (false);
            Btn_Mystery2.SetActive (false);
            nbMystery = 0; //Allow to update the number in the shop
        }
    }
}
