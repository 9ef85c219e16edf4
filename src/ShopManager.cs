/*
 * Runs an upgrade shop whose state lives in PlayerPrefs: the coin balance (stored as a float,
 * handled as an int), each item's level from 1 to 6, each item's duration and the number of quick
 * starts owned. Start fills in missing keys and works out the prices. Each purchase method checks
 * the balance, saves the new level and coin total, then calls AttributeItemTime to lengthen that
 * item's duration and AttributePrices to reprice it. The is-flags set by a purchase tell
 * AttributeItemTime which item to raise, and CloseDebug clears them. Every outcome is reported
 * through the DebugMessage panel and DebugText.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{

    /// <summary>
    /// Price labels for the five items and the quick start, the coin and Alloco totals, the
    /// quick-start count and the message panel's text.
    /// </summary>
    public Text totalCoins,totalAlloco,txtMagnet,txtGouassou,txtLongJump,txtTaxi,txtMachette, txtDepartRapide, nbDepartText, DebugText;
    // Les différents prix
    public int priceMagnet, priceGouassou, priceLongJump, priceTaxi, priceMachette, priceDepartRapide;
	//Utilisé pour la player prefs
	public int allCoins, nbDepartRapide, levelMagnet, levelGouassou, levelLongJump, levelTaxi, levelMachette, niveauPlayer;

    //Temps de chaque item
    public int MagnetTime, GouassouTime, LongJumpTime, TaxiTime, MachetteTime;
    //Utilisé pour les if statement => true si l'item est acheté 1 fois, false par défaut.
    //Utilisé pour récupérer le niveau actuel du joueur
    private int actualLevel;
    /// <summary>
    /// A purchase sets its item's flag so that AttributeItemTime raises only that item; Start and
    /// CloseDebug set all flags back to false.
    /// </summary>
    public bool isMagnet, isGouassou, isLongJump, isTaxi, isMachette;

    /// <summary>
    /// UnlockMachette is an overlay that Start shows, then hides once the saved Level is 5 or more.
    /// </summary>
    public GameObject DebugMessage, UnlockMachette;
    // Remplit les images pour représenter le niveau des items
    public Image MagnetFill, GouassouFill, LongJumpFill, TaxiFill, MachetteFill;

    /// <summary>
    /// Refreshes the displayed balances every time the shop is enabled; TotalCoins is saved as a
    /// float and truncated to an int here.
    /// </summary>
    private void OnEnable() {
        //On set le texte du nombre de pièces du joueur dès l'activation
        allCoins = (int)PlayerPrefs.GetFloat("TotalCoins");
        totalCoins.text = allCoins.ToString();

        totalAlloco.text = PlayerPrefs.GetInt("Alloco").ToString();

        nbDepartRapide = PlayerPrefs.GetInt("DepartRapide");
        nbDepartText.text = nbDepartRapide.ToString();
    }

    void Start(){
        // The message panel starts hidden; the purchase, hint and close methods show or hide it
        // after that.
        DebugMessage.SetActive(false);
        actualLevel = PlayerPrefs.GetInt("Level");
        UnlockMachette.SetActive(true);
        nbDepartRapide = PlayerPrefs.GetInt("DepartRapide");
        nbDepartText.text = nbDepartRapide.ToString();
        // A saved Level of 5 or above removes the lock overlay from the Machette.
        if(actualLevel >= 5)
        {
            UnlockMachette.SetActive(false);
        }
        isMagnet=isGouassou=isLongJump=isTaxi=isMachette = false;
        if(PlayerPrefs.GetFloat("TotalCoins") == 0)
		{
		}
		allCoins = (int)PlayerPrefs.GetFloat("TotalCoins");
        totalCoins.text = allCoins.ToString();
        totalAlloco.text = PlayerPrefs.GetInt("Alloco").ToString();

        niveauPlayer = PlayerPrefs.GetInt("Level");
        
        // Si levelItem = 0 => il n'a pas encore l'item
        levelMagnet = PlayerPrefs.GetInt("levelMagnet");
        if(levelMagnet == 0)
        {
            levelMagnet = 1;
            PlayerPrefs.SetInt("levelMagnet", levelMagnet);
        }
        levelGouassou = PlayerPrefs.GetInt("levelGouassou");
        if(levelGouassou == 0)
        {
            levelGouassou = 1;
            PlayerPrefs.SetInt("levelGouassou", levelGouassou);
        }
        levelLongJump = PlayerPrefs.GetInt("levelLongJump");
        if(levelLongJump == 0)
        {
            levelLongJump = 1;
            PlayerPrefs.SetInt("levelLongJump", levelLongJump);
        }
        levelTaxi = PlayerPrefs.GetInt("levelTaxi");
        if(levelTaxi == 0)
        {
            levelTaxi = 1;
            PlayerPrefs.SetInt("levelTaxi", levelTaxi);
        }
        levelMachette = PlayerPrefs.GetInt("levelMachette");
        if(levelMachette == 0)
        {
            levelMachette = 1;
            PlayerPrefs.SetInt("levelMachette", levelMachette);
        }
        // A fresh install has no durations saved: ReinitializeTimes seeds them, and after that they
        // are read as stored.
        if (!PlayerPrefs.HasKey("AimantTime"))
            ReinitializeTimes();
        // Durations are read after the optional seeding, so a fresh install loads 12, 10, 10, 3
        // and 10. ReinitializeTimes also rewrites every level to 1, so a save that has levels but
        // no AimantTime key goes back to level 1.
        MagnetTime = PlayerPrefs.GetInt("AimantTime");
        GouassouTime = PlayerPrefs.GetInt("GouassouTime");
        LongJumpTime = PlayerPrefs.GetInt("LongJumpTime");
        TaxiTime = PlayerPrefs.GetInt("TaxiTime");
        MachetteTime = PlayerPrefs.GetInt("MachetteTime");

        // Prices and fill bars depend on the levels loaded above, so this call has to come last.
        AttributePrices();
    }

    /// <summary>
    /// Upgrades the Magnet by one level, up to 6; at level 6 the call returns with no sound and no
    /// message. BuyGouassou, BuyLongJump, BuyTaxi and BuyMachette follow the same steps with their
    /// own keys.
    /// </summary>
    public void BuyMagnet()
    {
        if (levelMagnet >= 6)
            return;
        // Example: level 2 costs 500*2*2 = 2000, so with 1999 coins the player gets the
        // insufficient-funds message and nothing changes.
        if (allCoins < priceMagnet)
        {
            FindObjectOfType<AudioManager>().Play("Click");
            DebugMessage.SetActive(true);
            DebugText.text = "Vous n'avez pas les fonds suffisants pour faire cette amélioration !";
        }
        else
        {
            // The flag and the level increment must both happen before AttributeItemTime, which
            // compares the new level against 2..6 and only acts on flagged items.
            isMagnet = true;
            int newAllCoins = allCoins - priceMagnet;
            levelMagnet++;
            PlayerPrefs.SetInt("levelMagnet", levelMagnet);
            // Example: with 800 coins at level 1, this saves 300 coins and level 2, the Magnet
            // time goes from 12 to 14, and AttributePrices sets the next price to 2000.
            PlayerPrefs.SetFloat("TotalCoins", newAllCoins);
            AttributeItemTime();
            AttributePrices();
            // The displayed balance is read back from PlayerPrefs rather than taken from
            // newAllCoins.
            allCoins = (int)PlayerPrefs.GetFloat("TotalCoins");
            totalCoins.text = allCoins.ToString();
            DebugMessage.SetActive(true);
            if(levelMagnet < 6)
            {
                FindObjectOfType<AudioManager>().Play("BuyItem");
                DebugText.text = "Votre Aimant est passé au niveau "+levelMagnet+" !";
            }
            // At level 6 the max sound plays instead, and AttributePrices has already replaced the
            // price label with "Max".
            if(levelMagnet == 6)
            {
                FindObjectOfType<AudioManager>().Play("BuyMax");
                DebugText.text = "Bravo, vous avez atteint le niveau maximum pour votre Aimant !";
            }
        }
    }
    /// <summary>
    /// Same steps as BuyMagnet, using the Gouassou keys; its messages call the item Alloco.
    /// </summary>
    public void BuyGouassou()
    {
        if (levelGouassou >= 6)
            return;
        if (allCoins < priceGouassou)
        {
            FindObjectOfType<AudioManager>().Play("Click");
            DebugMessage.SetActive(true);
            DebugText.text = "Vous n'avez pas les fonds suffisants pour faire cette amélioration !";
        }
        else
        {
            isGouassou = true;
            int newAllCoins = allCoins - priceGouassou;
            levelGouassou++;
            PlayerPrefs.SetInt("levelGouassou", levelGouassou);
            PlayerPrefs.SetFloat("TotalCoins", newAllCoins);
            AttributeItemTime();
            AttributePrices();
            allCoins = (int)PlayerPrefs.GetFloat("TotalCoins");
            totalCoins.text = allCoins.ToString();
            DebugMessage.SetActive(true);
            if(levelGouassou < 6)
            {
                FindObjectOfType<AudioManager>().Play("BuyItem");
                DebugText.text = "Votre Alloco est passé au niveau "+levelGouassou+" !";
            }
            if(levelGouassou == 6)
            {
                FindObjectOfType<AudioManager>().Play("BuyMax");
                DebugText.text = "Bravo, vous avez atteint le niveau maximum pour votre Alloco !";
            }
        }
    }
    /// <summary>
    /// Same steps as BuyMagnet, using the long jump keys.
    /// </summary>
    public void BuyLongJump()
    {
        if (levelLongJump >= 6)
            return;
        if (allCoins < priceLongJump)
        {
            FindObjectOfType<AudioManager>().Play("Click");
            DebugMessage.SetActive(true);
            DebugText.text = "Vous n'avez pas les fonds suffisants pour faire cette amélioration !";
        }
        else
        {
            isLongJump = true;
            int newAllCoins = allCoins - priceLongJump;
            levelLongJump++;
            PlayerPrefs.SetInt("levelLongJump", levelLongJump);
            PlayerPrefs.SetFloat("TotalCoins", newAllCoins);
            AttributeItemTime();
            AttributePrices();
            allCoins = (int)PlayerPrefs.GetFloat("TotalCoins");
            totalCoins.text = allCoins.ToString();
            DebugMessage.SetActive(true);
            if(levelLongJump < 6)
            {
                FindObjectOfType<AudioManager>().Play("BuyItem");
                DebugText.text = "Vos Happy Shoes sont passées au niveau "+levelLongJump+" !";
            }
            if(levelLongJump == 6)
            {
                FindObjectOfType<AudioManager>().Play("BuyMax");
                DebugText.text = "Bravo, vous avez atteint le niveau maximum pour vos Happy Shoes !";
            }
        }
    }
    /// <summary>
    /// Same steps as BuyMagnet, using the Taxi keys; the Taxi duration starts at 3, so level 6
    /// gives 3 + 5*2 = 13.
    /// </summary>
    public void BuyTaxi()
    {
        if (levelTaxi >= 6)
            return;
        if (allCoins < priceTaxi)
        {
            FindObjectOfType<AudioManager>().Play("Click");
            DebugMessage.SetActive(true);
            DebugText.text = "Vous n'avez pas les fonds suffisants pour faire cette amélioration !";
        }
        else
        {
            isTaxi = true;
            int newAllCoins = allCoins - priceTaxi;
            levelTaxi++;
            PlayerPrefs.SetInt("levelTaxi", levelTaxi);
            PlayerPrefs.SetFloat("TotalCoins", newAllCoins);
            AttributeItemTime();
            AttributePrices();
            allCoins = (int)PlayerPrefs.GetFloat("TotalCoins");
            totalCoins.text = allCoins.ToString();
            DebugMessage.SetActive(true);
            if(levelTaxi < 6)
            {
                FindObjectOfType<AudioManager>().Play("BuyItem");
                DebugText.text = "Votre Taxi est passé au niveau "+levelTaxi+" !";
            }
            if(levelTaxi == 6)
            {
                FindObjectOfType<AudioManager>().Play("BuyMax");
                DebugText.text = "Bravo, vous avez atteint le niveau maximum pour votre Taxi !";
            }
        }
    }
    /// <summary>
    /// Same steps as BuyMagnet, using the Machette keys; this method does not check UnlockMachette
    /// or the player's Level.
    /// </summary>
    public void BuyMachette()
    {
        if (levelMachette >= 6)
            return;
        if (allCoins < priceMachette) 
        {
            FindObjectOfType<AudioManager>().Play("Click");
            DebugMessage.SetActive(true);
            DebugText.text = "Vous n'avez pas les fonds suffisants pour faire cette amélioration !";
        }
        else
        {
            isMachette = true;
            int newAllCoins = allCoins - priceMachette;
            levelMachette++;
            PlayerPrefs.SetInt("levelMachette", levelMachette);
            PlayerPrefs.SetFloat("TotalCoins", newAllCoins);
            AttributeItemTime();
            AttributePrices();
            allCoins = (int)PlayerPrefs.GetFloat("TotalCoins");
            totalCoins.text = allCoins.ToString();
            DebugMessage.SetActive(true);
            if(levelMachette < 6)
            {
                FindObjectOfType<AudioManager>().Play("BuyItem");
                DebugText.text = "Votre Machette est passée au niveau "+levelMachette+" !";
            }
            if(levelMachette == 6)
            {
                FindObjectOfType<AudioManager>().Play("BuyMax");
                DebugText.text = "Bravo, vous avez atteint le niveau maximum pour votre Machette !";
            }
        }
    }

    /// <summary>
    /// Buys one quick start at the fixed price of 5000; unlike the upgrades it has no cap and no
    /// level, and only the saved count grows.
    /// </summary>
    public void BuyDepartRapide()
    {
        if (allCoins < priceDepartRapide)
        {
            FindObjectOfType<AudioManager>().Play("Click");
            DebugMessage.SetActive(true);
            DebugText.text = "Vous n'avez pas les fonds suffisants pour faire cet achat !";
        }
        else
        {
            nbDepartRapide++;
            int newAllCoins = allCoins - priceDepartRapide;
            PlayerPrefs.SetFloat("TotalCoins", newAllCoins);
            allCoins = (int)PlayerPrefs.GetFloat("TotalCoins");
            totalCoins.text = allCoins.ToString();
            // The count is saved and then read back, so the label shows the stored value.
            PlayerPrefs.SetInt("DepartRapide", nbDepartRapide);
            nbDepartRapide = PlayerPrefs.GetInt("DepartRapide");
            nbDepartText.text = nbDepartRapide.ToString();
            DebugMessage.SetActive(true);
            DebugText.text = "Vous venez d'acheter 1 Départ Rapide !";
        }
    }

    /// <summary>
    /// Sets each item's price to 500 times the square of its level and its fill bar to level/6,
    /// then writes every label. Example: level 3 gives 4500 and a half-full bar, while level 6
    /// gives 18000, which the "Max" label hides. A level outside 1..6 matches no i and leaves that
    /// item's price and fill unchanged.
    /// </summary>
    void AttributePrices(){
        for(int i=1; i<7;i++)
        {
            if(levelMagnet == i) 
            {
                priceMagnet = 500 * i * i;
                MagnetFill.fillAmount = (float)i / 6;
            }
            if(levelGouassou == i)
            {
                priceGouassou = 500 * i * i;
                GouassouFill.fillAmount = (float)i / 6;
            }
            if(levelLongJump == i)
            {
                priceLongJump = 500 * i * i;
                LongJumpFill.fillAmount = (float)i / 6;
            }
            if(levelTaxi == i)
            {
                priceTaxi = 500 * i * i;
                TaxiFill.fillAmount = (float)i / 6;
            }
            if(levelMachette == i)
            {
                priceMachette = 500 * i * i;
                MachetteFill.fillAmount = (float)i / 6;
            }
        }
        // The quick-start price does not depend on any level.
        priceDepartRapide = 5000;

        txtMagnet.text = priceMagnet.ToString();
        txtGouassou.text = priceGouassou.ToString();
        txtLongJump.text = priceLongJump.ToString();
        txtTaxi.text = priceTaxi.ToString();
        txtMachette.text = priceMachette.ToString();
        txtDepartRapide.text = priceDepartRapide.ToString();
        
        // Replaces the numeric price at the cap; the price field itself still holds 18000.
        if(levelMagnet >= 6)
            txtMagnet.text = "Max";
        if(levelGouassou >= 6)
            txtGouassou.text = "Max";
        if(levelLongJump >= 6)
            txtLongJump.text = "Max";
        if(levelTaxi >= 6)
            txtTaxi.text = "Max";
        if(levelMachette >= 6)
            txtMachette.text = "Max";
    }

    /// <summary>
    /// Adds 2 to the duration of each flagged item whose level is between 2 and 6, and saves it. A
    /// level matches only one i, so a flagged item gains exactly 2 per call. A flag stays set until
    /// CloseDebug or Start clears it.
    /// </summary>
    void AttributeItemTime(){
        for(int i=2; i<7; i++)
        {
            if(levelMagnet == i && isMagnet)
            {
                MagnetTime += 2;
                PlayerPrefs.SetInt("AimantTime", MagnetTime);
            }
            if(levelGouassou == i && isGouassou)
            {
                GouassouTime += 2;
                PlayerPrefs.SetInt("GouassouTime", GouassouTime);
            }
            if(levelLongJump == i && isLongJump)
            {
                LongJumpTime += 2;
                PlayerPrefs.SetInt("LongJumpTime", LongJumpTime);
            }
            if(levelTaxi == i && isTaxi)
            {
                TaxiTime += 2;
                PlayerPrefs.SetInt("TaxiTime", TaxiTime);
            }
            if(levelMachette == i && isMachette)
            {
                MachetteTime += 2;
                PlayerPrefs.SetInt("MachetteTime", MachetteTime);
            }
        }
        // Reloads the fields from PlayerPrefs so they match what was just saved.
        MagnetTime = PlayerPrefs.GetInt("AimantTime");
        GouassouTime = PlayerPrefs.GetInt("GouassouTime");
        LongJumpTime = PlayerPrefs.GetInt("LongJumpTime");
        TaxiTime = PlayerPrefs.GetInt("TaxiTime");
        MachetteTime = PlayerPrefs.GetInt("MachetteTime");
    }

    /// <summary>
    /// Writes level 1 and the base durations for all five items to PlayerPrefs; Start calls this
    /// only when the AimantTime key is missing.
    /// </summary>
    void ReinitializeTimes()
    {
        levelMagnet = 1;
        PlayerPrefs.SetInt("levelMagnet", levelMagnet);
        levelGouassou = 1;
        PlayerPrefs.SetInt("levelGouassou", levelGouassou);
        levelLongJump = 1;
        PlayerPrefs.SetInt("levelLongJump", levelLongJump);
        levelTaxi = 1;
        PlayerPrefs.SetInt("levelTaxi", levelTaxi);
        levelMachette = 1;
        PlayerPrefs.SetInt("levelMachette", levelMachette);
        MagnetTime = 12;
        PlayerPrefs.SetInt("AimantTime", MagnetTime);
        GouassouTime = 10;
        PlayerPrefs.SetInt("GouassouTime", GouassouTime);
        LongJumpTime = 10;
        PlayerPrefs.SetInt("LongJumpTime", LongJumpTime);
        TaxiTime = 3;
        PlayerPrefs.SetInt("TaxiTime", TaxiTime);
        MachetteTime = 10;
        PlayerPrefs.SetInt("MachetteTime", MachetteTime);
    }

    /// <summary>
    /// Closing the message panel ends a purchase: the flags are cleared, so the next
    /// AttributeItemTime call finds nothing left over, and the balances are reloaded from
    /// PlayerPrefs.
    /// </summary>
    public void CloseDebug(){
        FindObjectOfType<AudioManager>().Play("Click");
        DebugMessage.SetActive(false);
        isMagnet = isGouassou = isLongJump = isTaxi = isMachette = false;
        allCoins = (int)PlayerPrefs.GetFloat("TotalCoins");
        totalCoins.text = allCoins.ToString();
        totalAlloco.text = PlayerPrefs.GetInt("Alloco").ToString();
        nbDepartRapide = PlayerPrefs.GetInt("DepartRapide");
    }

    /// <summary>
    /// Shows the description for the key passed in; an unknown key still opens the panel, which
    /// keeps whatever text it held before.
    /// </summary>
    public void ShowDebugHint(string itemName){
        DebugMessage.SetActive(true);
        if(itemName == "Aimant")
            DebugText.text = "L'Aimant attire les pièces sur vous pendant une durée limitée.";
        if(itemName == "Alloco")
            DebugText.text = "L'Alloco augmente considérablement votre score pendant une durée limitée.";
        if(itemName == "LongJump")
            DebugText.text = "Les Happy Shoes vous permettent de sauter plus haut.";
        if(itemName == "Taxi")
            DebugText.text = "Avec le Taxi ramassez le maximum de pièces sur une route dégagée !";
        if(itemName == "Machette")
            DebugText.text = "La Machette vous permet de détruire les véhicules et obstacles devant vous.";
        if(itemName == "DepartRapide")
            DebugText.text = "Le départ rapide vous permet de démarrer sur les chapeaux de roues avec plusieurs pièces et items.";
    }

}
