/*
 * Runs the in-game shop screen and stores every purchase and equip choice in PlayerPrefs under
 * keys such as "TotalCoins", "TotalGold", "Secondary_Weapon" and per-item counts, with no other
 * save store. UI buttons call the tab methods, which switch panels and set btnSelected; Pkg_Btn
 * then reads btnSelected to pick one of twelve package panels. Buy methods check the balance,
 * write the new totals and counts, then call Purchased, which refreshes the cached Cash and Gold,
 * or NotEnough_Cash, which shows a warning. Weapons_ButtonCheck stores the chosen panel index in
 * num, and Buy_Weapon, Equip_Secondary_Weapon and Close_OtherEquipped read it, so it must run
 * first. Level loading sets a flag that Update uses to drive the progress bar each frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class shop : MonoBehaviour
{
    public GameObject FirstTimeWarning;
    public GameObject TopBar, DownloadingBar;
    public GameObject[] Equipped_Btn, Weapon_BuyBtn;
    /// <summary>
    /// Cash and Gold are cached copies of the saved coin and gold totals. The priced Buy_* methods
    /// check against these copies, so they must be refreshed after every spend.
    /// </summary>
    bool Load, Downloading_Screen; int Gold,Cash;
    /// <summary>
    /// Points at the first shop whose Start ran; a later instance leaves it unchanged and is never
    /// reached through Instance.
    /// </summary>
    public static shop Instance;
    /// <summary>
    /// Handle for the scene load started by NowLoadLevel; LoadBar reads its progress, so it is only
    /// valid once Load is true.
    /// </summary>
    AsyncOperation asyn;
    public GameObject[] OtherObjects, Active_Btns, StoreInvenotry_Btns;
    public GameObject[] Packages;
    public GameObject Warning_PopUp, Purchased_PopUp, PlayOff_Btn, LoadingScreen, AlreadyEquip_PopUp, PackageBtns, Loading_Circle;
    /// <summary>
    /// Package group chosen by the last tab: 1 is armour, 2 is medi-kits, 3 is air strike and 4 is
    /// missiles. Pkg_Btn reads it.
    /// </summary>
    public int btnSelected;
    /// <summary>
    /// While true, Update asks for the banner to be hidden on every frame, not once.
    /// </summary>
    public bool StopBanner;
    void Start ()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        // A first run with no saved totals starts with 500 coins and 2 gold. Purchased reloads
        // with the same defaults.
        Cash = PlayerPrefs.GetInt("TotalCoins", 500);
        Gold = PlayerPrefs.GetInt("TotalGold", 2);
        // Any saved value other than 1 takes the else branch and is rewritten as 2. For example, a
        // stored 3 or 4 from Equip_Secondary_Weapon becomes 2 on the next Start.
        if (PlayerPrefs.GetInt("Secondary_Weapon", 1) == 1)
        {
            Equipped_Btn[0].SetActive(true);
            Equipped_Btn[1].SetActive(false);
            PlayerPrefs.SetInt("Secondary_Weapon", 1);
        
	}
        else
        {
            Equipped_Btn[1].SetActive(true);
            Equipped_Btn[0].SetActive(false);
            PlayerPrefs.SetInt("Secondary_Weapon", 2);
        }
        // Purchases are stored as 1 flags, so already-bought weapons have their buy buttons hidden
        // each time the shop starts.
        if(PlayerPrefs.GetInt("Bought_Weapon", 0) == 1)
        {
            Weapon_BuyBtn[0].SetActive(false);
        }
        if (PlayerPrefs.GetInt("BoughtRPG_Weapon", 0) == 1)
        {
            Weapon_BuyBtn[1].SetActive(false);
        }
    }
    void LoadBar()
    {
        // Copies the load progress, from 0 to 1, into the menu's fill bar. It runs every frame
        // only while Load is set.
        MainMenu.Instance.LoadingBar.fillAmount = asyn.progress;
    }
    void Update()
    {
        if (Load)
        {
            LoadBar();
        }
        if (StopBanner)
        {
            IntegrationManager.Instance.HideBanner();
        }
        if (Downloading_Screen)
        {
            // Spins the loading circle 5 degrees per frame about the z axis through its own
            // position, so the speed depends on the frame rate.
            Loading_Circle.GetComponent<RectTransform>().RotateAround(Loading_Circle.transform.position, new Vector3(0, 0, 1), 5f);
        }
    }
    void Btn_Sound()
    {
        MainMenu.Instance.Btn_Sound();
    }
    public void ShopPlay_Btn()
    {
        Btn_Sound();
        // When the first-play key is absent, the menu is hidden and the shop is shown before
        // loading starts.
        if (!PlayerPrefs.HasKey("GamePlayedForFirstTime"))
        {
            MainMenu.Instance.Menu.SetActive(false);
            MainMenu.Instance.Shop.SetActive(true);
        }
        TopBar.SetActive(false);
        // Saves the chosen level as "LevelNo" before the scene load begins, so the loaded scene
        // can read it.
        PlayerPrefs.SetInt("LevelNo", MainMenu.Instance.Level);
        IntegrationManager.Instance.UpdateAnalytics("Level = " +  MainMenu.Instance.Level.ToString());
        NowLoadLevel();
        // Interstitial and banner calls are skipped once "AddsFree" has been set to a nonzero
        // value.
        if (PlayerPrefs.GetInt("AddsFree", 0) == 0)
        {
            IntegrationManager.Instance.ShowAdmobInterstetials();
            IntegrationManager.Instance.HideBanner();
        }
    }
    public void NowLoadLevel()
    {
        // Starts loading build-index scene 1 in the background. Setting Load next lets Update feed
        // its progress to the bar, and the loading screen covers the shop meanwhile.
        asyn = Application.LoadLevelAsync(1);
        Load = true;
        LoadingScreen.SetActive(true);
    }
    public void Call_DownloadingScreen()
    {
        // Starts the download through CachingLoadExample and turns on the spinner and bar. The
        // Patch coroutines then poll for the result.
        CachingLoadExample.Instance.MainCall();
        Downloading_Screen = true;
        DownloadingBar.SetActive(true);
    }
    /// <summary>
    /// Checks every 3 seconds whether the first patch slot is filled. When it is, the bar is hidden
    /// and the level loads. Otherwise a fresh copy of this coroutine is started, so polling goes on
    /// with no limit until the slot is non-null.
    /// </summary>
    public IEnumerator Patch1Active()
    {
        yield return new WaitForSeconds(3);
        if (CachingLoadExample.Instance.Patches[0] != null)
        {
            DownloadingBar.SetActive(false);
            NowLoadLevel();
        }
        else
        {
            StartCoroutine(Patch1Active());
        }
    }
    /// <summary>
    /// Same 3-second polling as Patch1Active, but for patch slot 1.
    /// </summary>
    public IEnumerator Patch2Active()
    {
        yield return new WaitForSeconds(3);
        if (CachingLoadExample.Instance.Patches[1] != null)
        {
            DownloadingBar.SetActive(false);
            NowLoadLevel();
        }
        else
        {
            StartCoroutine(Patch2Active());
        }
    }
    /// <summary>
    /// Same 3-second polling as Patch1Active, but for patch slot 2.
    /// </summary>
    public IEnumerator Patch3Active()
    {
        yield return new WaitForSeconds(3);
        if (CachingLoadExample.Instance.Patches[2] != null)
        {
            DownloadingBar.SetActive(false);
            NowLoadLevel();
        }
        else
        {
            StartCoroutine(Patch3Active());
        }
    }
    /// <summary>
    /// Same 3-second polling as Patch1Active, but for patch slot 3.
    /// </summary>
    public IEnumerator Patch4Active()
    {
        yield return new WaitForSeconds(3);
        if (CachingLoadExample.Instance.Patches[3] != null)
        {
            DownloadingBar.SetActive(false);
            NowLoadLevel();
        }
        else
        {
            StartCoroutine(Patch4Active());
        }
    }
    /// <summary>
    /// Same 3-second polling as Patch1Active, but for patch slot 4.
    /// </summary>
    public IEnumerator Patch5Active()
    {
        yield return new WaitForSeconds(3);
        if (CachingLoadExample.Instance.Patches[4] != null)
        {
            DownloadingBar.SetActive(false);
            NowLoadLevel();
        }
        else
        {
            StartCoroutine(Patch5Active());
        }
    }
    /// <summary>
    /// Opens tab 0, the same panel Weapons_Btn opens, and also reports a "Viewing" analytics event.
    /// </summary>
    public void Coins_Btn()
    {
        // CloseAll hides every tab first, so only the tab turned on next stays visible.
        CloseAll();
        Active_Btns[0].SetActive(true);
        OtherObjects[0].SetActive(true);
        MainMenu.Instance.Btn_Sound();
        Btn_Sound();
        IntegrationManager.Instance.UpdateAnalytics("Shop", "Coins", "Viewing");
    }
    public void Weapons_Btn()
    {
        CloseAll();
        Active_Btns[0].SetActive(true);
        OtherObjects[0].SetActive(true);
        Btn_Sound();
    }
    public void PowerUp_Btn()
    {
        CloseAll();
        Active_Btns[1].SetActive(true);
        OtherObjects[1].SetActive(true);
        // Power-ups have no package group, so every package panel is hidden, btnSelected is left
        // as it was, and PackageBtns stays off from CloseAll.
        CloseOther_PowerUps();
        Btn_Sound();
    }
    public void Medi_kits_Btn()
    {
        CloseAll();
        Active_Btns[2].SetActive(true);
        OtherObjects[2].SetActive(true);
        PackageBtns.SetActive(true);
        // Medi-kits use group 2 (Packages 3–5), and the first package of the group is shown by
        // default.
        btnSelected = 2;
        Packages[3].SetActive(true);
        Btn_Sound();
    }
    public void Armours_Btn()
    {
        CloseAll();
        Active_Btns[3].SetActive(true);
        OtherObjects[3].SetActive(true);
        PackageBtns.SetActive(true);
        // Armour uses group 1 (Packages 0–2).
        btnSelected = 1;
        Packages[0].SetActive(true);
        Btn_Sound();
    }
    public void AirStrike_Btn()
    {
        CloseAll();
        Active_Btns[4].SetActive(true);
        OtherObjects[4].SetActive(true);
        PackageBtns.SetActive(true);
        // Air strike uses group 3 (Packages 6–8).
        btnSelected = 3;
        Packages[6].SetActive(true);
        Btn_Sound();
    }
    public void Missiles_Btn()
    {
        CloseAll();
        Active_Btns[5].SetActive(true);
        OtherObjects[5].SetActive(true);
        PackageBtns.SetActive(true);
        // Missiles use group 4 (Packages 9–11).
        btnSelected = 4;
        Packages[9].SetActive(true);
        Btn_Sound();
    }
    public void ShopBack_Btn()
    {
        // Goes back to level selection and leaves only back button 2 active.
        MainMenu.Instance.LevelSelection.SetActive(true);
        MainMenu.Instance.Shop.SetActive(false);
        MainMenu.Instance.CloseAll_Back_Btns();
        MainMenu.Instance.Back_Btns[2].SetActive(true);
        Btn_Sound();
    }
    /// <summary>
    /// Shows one package, at index (btnSelected − 1) × 3 + (num − 1), after hiding all of them. For
    /// example, btnSelected 3 with num 2 shows Packages[7]. If btnSelected is not 1–4 or num is not
    /// 1–3, every package stays hidden.
    /// </summary>
    public void Pkg_Btn(int num)
    {
        CloseOther_PowerUps();
        switch (btnSelected)
        {
            case 1:
                switch (num)
                {
                    case 1:
                        Packages[0].SetActive(true);
                        break;
                    case 2:
                        Packages[1].SetActive(true);
                        break;
                    case 3:
                        Packages[2].SetActive(true);
                        break;
                }
                break;
            case 2:
                
                switch (num)
                {
                    case 1:
                        Packages[3].SetActive(true);
                        break;
                    case 2:
                        Packages[4].SetActive(true);
                        break;
                    case 3:
                        Packages[5].SetActive(true);
                        break;
                }
                break;
            case 3:
                
                switch (num)
                {
                    case 1:
                        Packages[6].SetActive(true);
                        break;
                    case 2:
                        Packages[7].SetActive(true);
                        break;
                    case 3:
                        Packages[8].SetActive(true);
                        break;
                }
                break;
            case 4:
                
                switch (num)
                {
                    case 1:
                        Packages[9].SetActive(true);
                        break;
                    case 2:
                        Packages[10].SetActive(true);
                        break;
                    case 3:
                        Packages[11].SetActive(true);
                        break;
                }
                break;
        }
        Btn_Sound();
    }
    public void CloseOther_PowerUps()
    {
        // Hides every entry in Packages, so each slot must hold an object.
        for (int a = 0; a <= Packages.Length - 1; a++)
        {
            Packages[a].SetActive(false);
        }
    }
    public void CloseAll()
    {
        // The loop runs over OtherObjects.Length but also indexes Active_Btns, so Active_Btns
        // needs at least as many entries.
        for (int a = 0; a<= OtherObjects.Length - 1; a++)
        {
            Active_Btns[a].SetActive(false);
            OtherObjects[a].SetActive(false);
        }
        PackageBtns.SetActive(false);
    }
    /// <summary>
    /// Closes all three popups at once, whichever is open, and leaves back button 3 as the only
    /// active back button.
    /// </summary>
    public void Warning_Back_Btn()
    {
        Purchased_PopUp.SetActive(false);
        Warning_PopUp.SetActive(false);
        AlreadyEquip_PopUp.SetActive(false);
        MainMenu.Instance.CloseAll_Back_Btns();
        MainMenu.Instance.Back_Btns[3].SetActive(true);
        Btn_Sound();
    }
    public void FirstWarning_Back_Btn()
    {
        FirstTimeWarning.SetActive(false);
        Btn_Sound();
    }
    /// <summary>
    /// Leads from the not-enough-money warning to the in-app purchase popup and opens the coins tab
    /// behind it.
    /// </summary>
    public void Warning_Buy_Btn()
    {
        Purchased_PopUp.SetActive(false);
        Warning_PopUp.SetActive(false);
        AlreadyEquip_PopUp.SetActive(false);
        MainMenu.Instance.InAPP_PopUP.SetActive(true);
        MainMenu.Instance.Back_Btns[6].SetActive(true);
        Coins_Btn();
        Btn_Sound();
    }
    public GameObject[] Weapons, LR_Btns, Weapon_Equpped, Equip_Weapon;
    public Text[] Equipped_Others;
    int num,count;
    /// <summary>
    /// Shows the chosen weapon panel and keeps the choice in the field num, which Buy_Weapon,
    /// Equip_Secondary_Weapon and Close_OtherEquipped read.
    /// </summary>
    public void Weapons_ButtonCheck(int num)
    {
        this.num = num;
        CloseOther_Weapons();
        Weapons[num].SetActive(true);
        Btn_Sound();
    }
    /// <summary>
    /// Sets the secondary weapon to 1 or 2 and swaps the two equipped markers. Other values change
    /// nothing but still play the sound.
    /// </summary>
    public void Equip_Weapons(int n)
    {

        switch (n)
        {
            case 1:
                PlayerPrefs.SetInt("Secondary_Weapon", 1);
                Equipped_Btn[0].SetActive(true);
                Equipped_Btn[1].SetActive(false);
                break;
            case 2:
                PlayerPrefs.SetInt("Secondary_Weapon", 2);

                Equipped_Btn[1].SetActive(true);
                Equipped_Btn[0].SetActive(false);
                break;
        }
        Btn_Sound();

    }
    /// <summary>
    /// Each weapon costs both coins and gold, checked against the cached totals. For example, with
    /// Cash 7000 and Gold 20, case 2 leaves 500 coins and 5 gold.
    /// </summary>
    public void Buy_Weapons(int n)
    {

        switch (n)
        {
            case 1:
                if (Cash >= 3200 && Gold >= 8)
                {
                    PlayerPrefs.SetInt("Bought_Weapon", 1);
                    Weapon_BuyBtn[0].SetActive(false);
                    PlayerPrefs.SetInt("TotalCoins", Cash - 3200);
                    PlayerPrefs.SetInt("TotalGold", Gold - 8);
                    IntegrationManager.Instance.UpdateAnalytics("Shop",  "Purchased ShotGun", string.Empty);
                    Purchased();
                }
                else
                {
                    NotEnough_Cash();
                }
                break;
            case 2:
                if (Cash >= 6500 && Gold >= 15)
                {
                    PlayerPrefs.SetInt("BoughtRPG_Weapon", 1);
                    // The rocket launcher purchase also sets the missile count to 2, replacing any
                    // stored count instead of adding to it.
                    PlayerPrefs.SetInt("RPG_Weapon", 1);
                    Weapon_BuyBtn[1].SetActive(false);
                    PlayerPrefs.SetInt("Missiles", 2);
                    PlayerPrefs.SetInt("TotalCoins", Cash - 6500);
                    PlayerPrefs.SetInt("TotalGold", Gold - 15);
                    IntegrationManager.Instance.UpdateAnalytics("Shop", "Purchased RocketLauncher", string.Empty);
                    Purchased();
                }
                else
                {
                    NotEnough_Cash();
                }
                break;
        }
        Btn_Sound();

    }

    /// <summary>
    /// Armour packs give 1, 3 or 5 items for 1500/3, 2800/7 or 4500/10 coins and gold. For example,
    /// Cash 5000 and Gold 9 with case 2 leaves 2200 coins, 2 gold and 3 more armour.
    /// </summary>
    public void Buy_Armour(int n)
    {

        switch (n)
        {
            case 1:
                if (Cash >= 1500 && Gold >= 3)
                {
                    // Adds to the stored count, which starts at 0 if the key is missing, so
                    // repeated purchases accumulate.
                    PlayerPrefs.SetInt("Armour", PlayerPrefs.GetInt("Armour", 0) + 1);
                    PlayerPrefs.SetInt("TotalCoins", Cash - 1500);
                    PlayerPrefs.SetInt("TotalGold", Gold - 3);
                    IntegrationManager.Instance.UpdateAnalytics("Shop", "Bought 1_Armour", string.Empty);
                    Purchased();
                }
                else
                {
                    NotEnough_Cash();
                }
                break;
            case 2:
                if (Cash >= 2800 && Gold >= 7)
                {
                    PlayerPrefs.SetInt("Armour", PlayerPrefs.GetInt("Armour", 0) + 3);
                    PlayerPrefs.SetInt("TotalCoins", Cash - 2800);
                    PlayerPrefs.SetInt("TotalGold", Gold - 7);
                    IntegrationManager.Instance.UpdateAnalytics("Shop",  "Bought 3_Armour", string.Empty);
                    Purchased();
                }
                else
                {
                    NotEnough_Cash();
                }
                break;
            case 3:
                if (Cash >= 4500 && Gold >= 10)
                {
                    PlayerPrefs.SetInt("Armour", PlayerPrefs.GetInt("Armour", 0) + 5);
                    PlayerPrefs.SetInt("TotalCoins", Cash - 4500);
                    PlayerPrefs.SetInt("TotalGold", Gold - 10);
                    IntegrationManager.Instance.UpdateAnalytics("Shop",  "Bought 5_Armour", string.Empty);
                    Purchased();
                }
                else
                {
                    NotEnough_Cash();
                }
                break;
        }
        Btn_Sound();

    }


    /// <summary>
    /// Health packs follow the same pattern as armour, priced 1200/3, 2500/7 and 4200/10 for 1, 3
    /// and 5 packs.
    /// </summary>
    public void Buy_HealthPack(int n)
    {

        switch (n)
        {
            case 1:
                if (Cash >= 1200 && Gold >= 3)
                {
                    PlayerPrefs.SetInt("HealthPack", PlayerPrefs.GetInt("HealthPack", 0) + 1);
                    PlayerPrefs.SetInt("TotalCoins", Cash - 1200);
                    PlayerPrefs.SetInt("TotalGold", Gold - 3);
                    IntegrationManager.Instance.UpdateAnalytics("Shop",  "Bought 1_HealthPack", string.Empty);
                    Purchased();
                }
                else
                {
                    NotEnough_Cash();
                }
                break;
            case 2:
                if (Cash >= 2500 && Gold >= 7)
                {
                    PlayerPrefs.SetInt("HealthPack", PlayerPrefs.GetInt("HealthPack", 0) + 3);
                    PlayerPrefs.SetInt("TotalCoins", Cash - 2500);
                    PlayerPrefs.SetInt("TotalGold", Gold - 7);
                    IntegrationManager.Instance.UpdateAnalytics("Shop",  "Bought 3_HealthPack", string.Empty);
                    Purchased();
                }
                else
                {
                    NotEnough_Cash();
                }
                break;
            case 3:
                if (Cash >= 4200 && Gold >= 10)
                {
                    PlayerPrefs.SetInt("HealthPack", PlayerPrefs.GetInt("HealthPack", 0) + 5);
                    PlayerPrefs.SetInt("TotalCoins", Cash - 4200);
                    PlayerPrefs.SetInt("TotalGold", Gold - 10);
                    IntegrationManager.Instance.UpdateAnalytics("Shop",  "Bought 5_HealthPack", string.Empty);
                    Purchased();
                }
                else
                {
                    NotEnough_Cash();
                }
                break;
        }
        Btn_Sound();

    }

    /// <summary>
    /// Grenades follow the same pattern, priced 800/1, 2000/3 and 3600/6 for 1, 3 and 5.
    /// </summary>
    public void Buy_Grenade(int n)
    {

        switch (n)
        {
            case 1:
                if (Cash >= 800 && Gold >= 1)
                {
                    PlayerPrefs.SetInt("Grenades", PlayerPrefs.GetInt("Grenades", 0) + 1);
                    PlayerPrefs.SetInt("TotalCoins", Cash - 800);
                    PlayerPrefs.SetInt("TotalGold", Gold - 1);
                    IntegrationManager.Instance.UpdateAnalytics("Shop",  "Bought 1_Grenade", string.Empty);
                    Purchased();
                }
                else
                {
                    NotEnough_Cash();
                }
                break;
            case 2:
                if (Cash >= 2000 && Gold >= 3)
                {
                    PlayerPrefs.SetInt("Grenades", PlayerPrefs.GetInt("Grenades", 0) + 3);
                    PlayerPrefs.SetInt("TotalCoins", Cash - 2000);
                    PlayerPrefs.SetInt("TotalGold", Gold - 3);
                    IntegrationManager.Instance.UpdateAnalytics("Shop",  "Bought 3_Grenade", string.Empty);
                    Purchased();
                }
                else
                {
                    NotEnough_Cash();
                }
                break;
            case 3:
                if (Cash >= 3600 && Gold >= 6)
                {
                    PlayerPrefs.SetInt("Grenades", PlayerPrefs.GetInt("Grenades", 0) + 5);
                    PlayerPrefs.SetInt("TotalCoins", Cash - 3600);
                    PlayerPrefs.SetInt("TotalGold", Gold - 6);
                    IntegrationManager.Instance.UpdateAnalytics("Shop",  "Bought 5_Grenade", string.Empty);
                    Purchased();
                }
                else
                {
                    NotEnough_Cash();
                }
                break;
        }
        Btn_Sound();

    }
    /// <summary>
    /// Missile packs follow the same pattern, priced 1000/1, 2500/3 and 4000/6 for 1, 3 and 5. They
    /// add to the same "Missiles" key that the rocket launcher purchase sets to 2.
    /// </summary>
    public void Buy_Missile(int n)
    {

        switch (n)
        {
            case 1:
                if (Cash >= 1000 && Gold >= 1)
                {
                    PlayerPrefs.SetInt("Missiles", PlayerPrefs.GetInt("Missiles", 0) + 1);
                    PlayerPrefs.SetInt("TotalCoins", Cash - 1000);
                    PlayerPrefs.SetInt("TotalGold", Gold - 1);
                    IntegrationManager.Instance.UpdateAnalytics("Shop",  "Bought 1_Rpg", string.Empty);
                    Purchased();
                }
                else
                {
                    NotEnough_Cash();
                }
                break;
            case 2:
                if (Cash >= 2500 && Gold >= 3)
                {
                    PlayerPrefs.SetInt("Missiles", PlayerPrefs.GetInt("Missiles", 0) + 3);
                    PlayerPrefs.SetInt("TotalCoins", Cash - 2500);
                    PlayerPrefs.SetInt("TotalGold", Gold - 3);
                    IntegrationManager.Instance.UpdateAnalytics("Shop",  "Bought 3_Rpg", string.Empty);
                    Purchased();
                }
                else
                {
                    NotEnough_Cash();
                }
                break;
            case 3:
                if (Cash >= 4000 && Gold >= 6)
                {
                    PlayerPrefs.SetInt("Missiles", PlayerPrefs.GetInt("Missiles", 0) + 5);
                    PlayerPrefs.SetInt("TotalCoins", Cash - 4000);
                    PlayerPrefs.SetInt("TotalGold", Gold - 6);
                    IntegrationManager.Instance.UpdateAnalytics("Shop",  "Bought 5_Rpg", string.Empty);
                    Purchased();
                }
                else
                {
                    NotEnough_Cash();
                }
                break;
        }
        Btn_Sound();

    }
    public void CloseOther_Weapons()
    {
        // Index 7 is fixed, so Weapons must hold at least eight panels however many weapons are
        // defined.
        for (int a = 0; a <= 7; a++)
        {
            Weapons[a].SetActive(false);
        }
    }
    /// <summary>
    /// Buys the weapon on panel num using coins only. The balance is read straight from PlayerPrefs
    /// with a default of 0, not from the cached Cash. For example, 20000 coins with num 2 leaves
    /// 2000. A num of 5 or more only plays the sound.
    /// </summary>
    public void Buy_Weapon()
    {
        switch (num)
        {
            case 0:
                if (PlayerPrefs.GetInt("TotalCoins", 0) >= 1500)
                {
                    PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins", 0) - 1500);
                    PlayerPrefs.SetInt("Pistol", 1);
                    // Hides the child named "Buy" on the weapon's panel, so each weapon panel
                    // needs a child with exactly that name.
                    Weapons[num].transform.FindChild("Buy").gameObject.SetActive(false);
                    Weapon_Equpped[num].SetActive(true);
                    // Buying the pistol shows it as equipped at once and turns on both left/right
                    // browse buttons. The other weapons only get an Equip button.
                    for (int a = 0; a <= 1; a++)
                    {
                        LR_Btns[a].SetActive(true);
                    }
                    // "FirstTime" counts onboarding steps up to 2. Buying the pistol is one step,
                    // and equipping through Equip_Secondary_Weapon is the other.
                    if (PlayerPrefs.GetInt("FirstTime", 0) < 2)
                    {
                        PlayerPrefs.SetInt("FirstTime", PlayerPrefs.GetInt("FirstTime", 0) + 1);
                    }
                    Purchased();
                }
                else
                {
                    Warning_PopUp.SetActive(true);
                }
                break;
            case 1:
                if (PlayerPrefs.GetInt("TotalCoins", 0) >= 4500)
                {
                    PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins", 0) - 4500);
                    PlayerPrefs.SetInt("M4", 1);
                    Weapons[num].transform.FindChild("Buy").gameObject.SetActive(false);
                    Equip_Weapon[num].SetActive(true);
                    Purchased();
                }
                else
                {
                    Warning_PopUp.SetActive(true);
                }
                break;
            case 2:
                if (PlayerPrefs.GetInt("TotalCoins", 0) >= 18000)
                {
                    PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins", 0) - 18000);
                    PlayerPrefs.SetInt("AK", 1);
                    Weapons[num].transform.FindChild("Buy").gameObject.SetActive(false);
                    Equip_Weapon[num].SetActive(true);
                    Purchased();
                }
                else
                {
                    Warning_PopUp.SetActive(true);
                }
                break;
            case 3:
                if (PlayerPrefs.GetInt("TotalCoins", 0) >= 29575)
                {
                    PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins", 0) - 29575);
                    PlayerPrefs.SetInt("AKC", 1);
                    Weapons[num].transform.FindChild("Buy").gameObject.SetActive(false);
                    Equip_Weapon[num].SetActive(true);
                    Purchased();
                }
                else
                {
                    Warning_PopUp.SetActive(true);
                }
                break;
            case 4:
                if (PlayerPrefs.GetInt("TotalCoins", 0) >= 66000)
                {
                    PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins", 0) - 66000);
                    PlayerPrefs.SetInt("MG", 1);
                    Weapons[num].transform.FindChild("Buy").gameObject.SetActive(false);
                    Equip_Weapon[num].SetActive(true);
                    Purchased();
                }
                else
                {
                    Warning_PopUp.SetActive(true);
                }
                break;
        }
        Btn_Sound();
    }
    /// <summary>
    /// Stores num (1–4) as the secondary weapon and marks it equipped. A num of 0, the pistol,
    /// matches no case and changes nothing.
    /// </summary>
    public void Equip_Secondary_Weapon()
    {
        switch (num)
        {
            case 1:
                Weapon_Equpped[num].SetActive(true);
                PlayerPrefs.SetInt("Secondary_Weapon", 1);
                // During onboarding, while "FirstTime" is below 2, equipping counts as a step,
                // hides PlayOff_Btn and shows the three store/inventory buttons.
                if (PlayerPrefs.GetInt("FirstTime", 0) < 2)
                {
                    PlayerPrefs.SetInt("FirstTime", PlayerPrefs.GetInt("FirstTime", 0) + 1);
                    PlayOff_Btn.SetActive(false);
                    // Only this case also counts "FirstTimeBtns", and it stops raising it once it
                    // reaches 2.
                    if (PlayerPrefs.GetInt("FirstTimeBtns", 0) <= 1)
                    {
                        PlayerPrefs.SetInt("FirstTimeBtns", PlayerPrefs.GetInt("FirstTimeBtns", 0) + 1);
                    }
                    for (int a = 0; a <= 2; a++)
                    {
                        StoreInvenotry_Btns[a].SetActive(true);
                    }
                }
                
                break;
            case 2:
                Weapon_Equpped[num].SetActive(true);
                PlayerPrefs.SetInt("Secondary_Weapon", 2);
                if (PlayerPrefs.GetInt("FirstTime", 0) < 2)
                {
                    PlayerPrefs.SetInt("FirstTime", PlayerPrefs.GetInt("FirstTime", 0) + 1);
                    PlayOff_Btn.SetActive(false);
                    for (int a = 0; a <= 2; a++)
                    {
                        StoreInvenotry_Btns[a].SetActive(true);
                    }
                }
                break;
            case 3:
                Weapon_Equpped[num].SetActive(true);
                PlayerPrefs.SetInt("Secondary_Weapon", 3);
                if (PlayerPrefs.GetInt("FirstTime", 0) < 2)
                {
                    PlayerPrefs.SetInt("FirstTime", PlayerPrefs.GetInt("FirstTime", 0) + 1);
                    PlayOff_Btn.SetActive(false);
                    for (int a = 0; a <= 2; a++)
                    {
                        StoreInvenotry_Btns[a].SetActive(true);
                    }
                }
                break;
            case 4:
                Weapon_Equpped[num].SetActive(true);
                PlayerPrefs.SetInt("Secondary_Weapon", 4);
                if (PlayerPrefs.GetInt("FirstTime", 0) < 2)
                {
                    PlayerPrefs.SetInt("FirstTime", PlayerPrefs.GetInt("FirstTime", 0) + 1);
                    PlayOff_Btn.SetActive(false);
                    for (int a = 0; a <= 2; a++)
                    {
                        StoreInvenotry_Btns[a].SetActive(true);
                    }
                }
                break;
        }
        Btn_Sound();
    }
    /// <summary>
    /// Syncs the marker on panel num with the saved choice: shows "equipped" if it matches, or else
    /// hides it and shows the Equip button. With no saved value the default is 0, so only panel 0
    /// shows as equipped.
    /// </summary>
    public void Close_OtherEquipped()
    {
        if (PlayerPrefs.GetInt("Secondary_Weapon", 0) == num)
        {
            Weapon_Equpped[num].SetActive(true);
        }
        else
        {
            Weapon_Equpped[num].SetActive(false);
            Equip_Weapon[num].SetActive(true);
        }
    }


    /// <summary>
    /// Shows the success popup with back button 5 and updates the on-screen totals. The text falls
    /// back to 0 but the cache falls back to 500 coins and 2 gold when a key is missing.
    /// </summary>
    void Purchased()
    {
        MainMenu.Instance.CloseAll_Back_Btns();
        MainMenu.Instance.Back_Btns[5].SetActive(true);
        Purchased_PopUp.SetActive(true);
        MainMenu.Instance.Cash_Text.text = PlayerPrefs.GetInt("TotalCoins", 0).ToString();
        MainMenu.Instance.Gold_Text.text = PlayerPrefs.GetInt("TotalGold", 0).ToString();
        // Reloads the cache after a spend; without it, the next purchase would be checked against
        // the balance from before this one.
        Cash = PlayerPrefs.GetInt("TotalCoins", 500);
        Gold = PlayerPrefs.GetInt("TotalGold", 2);
    }
    /// <summary>
    /// Leaves only back button 5 and shows the warning popup; no saved values change.
    /// </summary>
    void NotEnough_Cash()
    {
        MainMenu.Instance.CloseAll_Back_Btns();
        MainMenu.Instance.Back_Btns[5].SetActive(true);
        Warning_PopUp.SetActive(true);
    }

}
