/*
 * Runs the character shop screen, with every value kept in PlayerPrefs. OnEnable loads the coin
 * and Alloco totals, marks characters as owned from per-name unlock flags, and shows the saved
 * current character. SelectCasePerso is called with a character name; it changes selectedPerso and
 * switches the action button between a price/buy look and a select look. BuyOrSelect then acts on
 * selectedPerso: it saves an owned character and reloads the scene, explains how to get a special
 * one, or spends coins and saves the unlock. The shared DebugMessage panel shows every result, and
 * CloseDebug hides it.
 */
using System.Runtime.ExceptionServices;
using System.Security;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PersoShop : MonoBehaviour
{    
    public PersoBuy[] listPerso;
    public PersoBuy selectedPerso;
    public GameObject selectedImg;
    public GameObject btnBuyOrSelect;
    public Text buyOrSelect;
    public Text totalCoins;
    public Text totalAlloco;
    public Image IconBuyOrSelect;
    public Sprite BuyIcon;
    public Sprite SelectIcon;
    /// <summary>
    /// Integer copy of the float "TotalCoins" pref. It is read in OnEnable and reread after each
    /// purchase, so affordability checks use this copy.
    /// </summary>
    int allCoins;

    public GameObject DebugMessage;

    void OnEnable() 
    {
        // The cast truncates, so a stored 12.7 gives 12 coins.
        allCoins = (int)PlayerPrefs.GetFloat("TotalCoins");
        totalCoins.text = allCoins.ToString();
        totalAlloco.text = PlayerPrefs.GetInt("Alloco").ToString();
        // A missing key returns an empty string, which matches no character. selectedPerso then
        // keeps whatever value it already had.
        string actualPerso = PlayerPrefs.GetString("ActualPerso");
        foreach(PersoBuy perso in listPerso)
            {
                // Only these five names have unlock keys checked here. Any other character keeps
                // the hasBuyed value it already had.
                if(PlayerPrefs.GetInt("SKelly_unlock") == 1 && perso.Name == "SKelly")
                    perso.hasBuyed = true;
                if(PlayerPrefs.GetInt("Lya_unlock") == 1 && perso.Name == "Lya")
                    perso.hasBuyed = true;
                if(PlayerPrefs.GetInt("Oroboy_unlock") == 1 && perso.Name == "Oroboy")
                    perso.hasBuyed = true;
                if(PlayerPrefs.GetInt("Beynal_unlock") == 1 && perso.Name == "Beynal")
                    perso.hasBuyed = true;
                if(PlayerPrefs.GetInt("Joselito_unlock") == 1 && perso.Name == "Joselito")
                    perso.hasBuyed = true;

                // The saved current character starts selected, with the button in its select
                // state.
                if(perso.Name == actualPerso )
                {
                    selectedPerso = perso;
                    buyOrSelect.text = "Select";
                    IconBuyOrSelect.sprite = SelectIcon;
                    selectedImg.GetComponent<Image>().sprite = perso.PersoImg;
                    btnBuyOrSelect.GetComponent<Image>().color = new Color32(184, 98, 42, 255);
                }
            }
            
    } 
    /// <summary>
    /// If no entry has this name, only the click sound happens and the selection stays the same.
    /// </summary>
    public void SelectCasePerso(string persoName)
    {
        FindObjectOfType<AudioManager>().Play("Click");
        foreach(PersoBuy perso in listPerso)
        {
            if(persoName == perso.Name)
            {
                Debug.Log(persoName + " Selected");
                selectedImg.GetComponent<Image>().sprite = perso.PersoImg;
                selectedPerso = perso;
                // An unowned character shows its price with the buy icon. A special one replaces
                // the label and colour but keeps the buy icon.
                if(!perso.hasBuyed)
                {
                    buyOrSelect.text = perso.Price.ToString();
                    IconBuyOrSelect.sprite = BuyIcon;
                    btnBuyOrSelect.GetComponent<Image>().color = new Color32(21, 255, 110, 255);
                    if(perso.Special)
                    {
                        buyOrSelect.text = "Spécial";
                        btnBuyOrSelect.GetComponent<Image>().color = new Color32(21, 177, 255, 255);
                    }
                }
                else
                {
                    buyOrSelect.text = "Select";
                    IconBuyOrSelect.sprite = SelectIcon;
                    btnBuyOrSelect.GetComponent<Image>().color = new Color32(184, 98, 42, 255);
                }
                    
            }
                
        } 
    }

    /// <summary>
    /// Acts on selectedPerso, so OnEnable or SelectCasePerso must have set it first.
    /// </summary>
    public void BuyOrSelect()
    {
        if(selectedPerso.hasBuyed)
        {
            FindObjectOfType<AudioManager>().Play("Click");
            Debug.Log("Reload scene");
            // Saved before the reload so that OnEnable in the reloaded scene selects this
            // character.
            PlayerPrefs.SetString("ActualPerso", selectedPerso.Name);
            SceneManager.LoadScene( SceneManager.GetActiveScene().name );    
        }   
        else
        {
            // Special characters are never bought with coins. Pseudos other than the two checked
            // here open the panel with its previous text.
            if(selectedPerso.Special)
            {
                DebugMessage.SetActive(true);
                if(selectedPerso.Pseudo == "oroboy")
                    DebugMessage.GetComponentInChildren<Text>().text = "Connectez-vous à Facebook pour débloquer OroBoy !";
                if(selectedPerso.Pseudo == "beynal")
                    DebugMessage.GetComponentInChildren<Text>().text = "Partagez voter score avec le bouton Share pour débloquer Beynal !";

            }
            else{
                // An equal balance is enough: a price of 100 with 100 coins buys the character and
                // leaves 0.
                if(allCoins < selectedPerso.Price)
                {
                    FindObjectOfType<AudioManager>().Play("Click");
                    DebugMessage.SetActive(true);
                    DebugMessage.GetComponentInChildren<Text>().text = "Vous n'avez pas les fonds suffisants pour acheter ce Perso !";
                } 
                else
                {
                    FindObjectOfType<AudioManager>().Play("BuyItem");
                    int sum = allCoins - selectedPerso.Price;
                    selectedPerso.hasBuyed = true;
                    // Only these three names write an unlock flag. For any other character the
                    // ownership exists only in this PersoBuy's hasBuyed field.
                    if(selectedPerso.Name == "SKelly")
                        PlayerPrefs.SetInt("SKelly_unlock", 1);
                    if(selectedPerso.Name == "Lya")
                        PlayerPrefs.SetInt("Lya_unlock", 1);
                    if(selectedPerso.Name == "Joselito")
                        PlayerPrefs.SetInt("Joselito_unlock", 1);

                    // The balance is stored as a float and then read back, so allCoins and the
                    // label match the saved value. For example, 250 coins minus a price of 100
                    // gives 150.
                    PlayerPrefs.SetFloat("TotalCoins", sum);

                    allCoins = (int)PlayerPrefs.GetFloat("TotalCoins");

                    totalCoins.text = allCoins.ToString();
                    buyOrSelect.text = "Select";
                    IconBuyOrSelect.sprite = SelectIcon;
                    btnBuyOrSelect.GetComponent<Image>().color = new Color32(184, 98, 42, 255);
                    DebugMessage.SetActive(true);
                    DebugMessage.GetComponentInChildren<Text>().text = "Vous venez de débloquer "+selectedPerso.Pseudo+" !";
                }
            }
             
        } 
    } 

    /// <summary>
    /// Hides the shared message panel after any of the messages above.
    /// </summary>
    public void CloseDebug()
    {
        FindObjectOfType<AudioManager>().Play("Click");
        DebugMessage.SetActive(false);
    }
}
