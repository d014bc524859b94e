/*
 * Opens the shop on a fresh scene and checks what it then shows, saves and reports. Each check
 * starts with Open, clicks by calling shop's methods directly, and reads activeSelf flags,
 * PlayerPrefs, the balance texts and IntegrationManager.Sent. Time passes only through
 * PlayerLoop.Frame and Run, so every wait here is counted in 1/60 s frames.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine and the scripts' Instance fields are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ShopTests
{
    /// <summary>
    /// Scene.Build points the five patch URLs, Patch1 to Patch5, into this folder; a download
    /// succeeds only when the named file exists.
    /// </summary>
    static readonly string Patches = Path.Combine(AppContext.BaseDirectory, "../../../../stubs/patches");

    /// <summary>Opens the shop on a fresh scene whose saved game holds just the given keys.</summary>
    static shop Open(params (string key, int value)[] saved)
    {
        // PlayerPrefs keeps its ints in a static cache and in a file, both of which outlive a
        // test, so clearing them first stops an earlier test's keys from leaking in.
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in saved)
        {
            PlayerPrefs.SetInt(key, value);
        }
        // Build resets the frame loop and sends Awake to each new behaviour; the frame after it
        // sends Start, which reads the saved game.
        Scene.Build(Patches);
        PlayerLoop.Frame();
        return shop.Instance;
    }

    /// <summary>The indexes of the shown objects.</summary>
    static int[] ShownOf(GameObject[] objects)
    {
        // Indexes come out in ascending order, so only Weapons[2] shown gives {2}; an all-hidden
        // array gives an empty one.
        return Enumerable.Range(0, objects.Length).Where(i => objects[i].activeSelf).ToArray();
    }

    [Fact]
    public void OpeningReadsTheSavedGame()
    {
        shop s = Open();
        Assert.True(s.Equipped_Btn[0].activeSelf);
        Assert.False(s.Equipped_Btn[1].activeSelf);
        Assert.True(s.Weapon_BuyBtn[0].activeSelf && s.Weapon_BuyBtn[1].activeSelf);
        s.Buy_Grenade(1);
        Assert.True(s.Warning_PopUp.activeSelf); // 500 coins by default, below 800

        // Grenade pack 1 costs 800 coins and 1 gold: 1000 - 800 leaves 200. Saved keys for weapon
        // 2, with both weapons bought, move the equipped mark and hide both buy buttons.
        s = Open(("TotalCoins", 1000), ("Secondary_Weapon", 2), ("Bought_Weapon", 1), ("BoughtRPG_Weapon", 1));
        Assert.True(s.Equipped_Btn[1].activeSelf);
        Assert.False(s.Equipped_Btn[0].activeSelf);
        Assert.False(s.Weapon_BuyBtn[0].activeSelf || s.Weapon_BuyBtn[1].activeSelf);
        s.Buy_Grenade(1);
        Assert.Equal("200", MainMenu.Instance.Cash_Text.text);
        Assert.Equal("1", MainMenu.Instance.Gold_Text.text); // 2 gold by default
    }

    [Fact]
    public void BuyingTheChosenWeaponWithCoins()
    {
        // 21500 coins pay for weapons 0 and 2 and leave 2000, too few for weapon 1, so the third
        // purchase leaves the coins saved at 2000.
        shop s = Open(("TotalCoins", 21500));
        s.Weapons_ButtonCheck(0);
        s.Buy_Weapon();
        Assert.False(s.Weapons[0].transform.FindChild("Buy").gameObject.activeSelf);
        Assert.True(s.Weapon_Equpped[0].activeSelf && s.LR_Btns[0].activeSelf && s.LR_Btns[1].activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstTime", 0));

        s.Weapons_ButtonCheck(2);
        Assert.Equal(new[] { 2 }, ShownOf(s.Weapons));
        s.Buy_Weapon();
        Assert.False(s.Weapons[2].transform.FindChild("Buy").gameObject.activeSelf);
        Assert.True(s.Equip_Weapon[2].activeSelf);
        Assert.Equal("2000", MainMenu.Instance.Cash_Text.text);
        Assert.Equal(1, PlayerPrefs.GetInt("AK", 0));
        Assert.False(s.Warning_PopUp.activeSelf);

        s.Weapons_ButtonCheck(1);
        s.Buy_Weapon();
        Assert.True(s.Warning_PopUp.activeSelf);
        Assert.True(s.Weapons[1].transform.FindChild("Buy").gameObject.activeSelf);
        Assert.Equal(2000, PlayerPrefs.GetInt("TotalCoins", 0));
    }

    [Fact]
    public void EquippingTheChosenWeapon()
    {
        shop s = Open();
        // The first equip saves the index as Secondary_Weapon, sets FirstTime to 1, hides the
        // play-off button and shows the inventory buttons.
        s.Weapons_ButtonCheck(3);
        s.Equip_Secondary_Weapon();
        Assert.Equal(3, PlayerPrefs.GetInt("Secondary_Weapon", 0));
        Assert.True(s.Weapon_Equpped[3].activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstTime", 0));
        Assert.False(s.PlayOff_Btn.activeSelf);
        Assert.All(s.StoreInvenotry_Btns, b => Assert.True(b.activeSelf));
        // With weapon 3 equipped, closing keeps its mark; once 4 has only been chosen, closing
        // leaves 4 unmarked with its equip button shown.
        s.Close_OtherEquipped();
        Assert.True(s.Weapon_Equpped[3].activeSelf);
        s.Weapons_ButtonCheck(4);
        s.Close_OtherEquipped();
        Assert.False(s.Weapon_Equpped[4].activeSelf);
        Assert.True(s.Equip_Weapon[4].activeSelf);

        s = Open(("FirstTime", 2));
        s.Weapons_ButtonCheck(1);
        s.Equip_Secondary_Weapon();
        Assert.Equal(1, PlayerPrefs.GetInt("Secondary_Weapon", 0));
        Assert.True(s.Weapon_Equpped[1].activeSelf && s.PlayOff_Btn.activeSelf);
        Assert.False(s.StoreInvenotry_Btns[0].activeSelf);
    }

    [Fact]
    public void SwitchingTabsShowsTheChosenTabAlone()
    {
        shop s = Open();
        // Coins and Weapons share slot 0; a package of -1 marks a tab without the package bar, and
        // any other value is the first package of that tab's group.
        var tabs = new (Action click, int slot, int package)[]
        {
            (s.Coins_Btn, 0, -1), (s.Weapons_Btn, 0, -1), (s.PowerUp_Btn, 1, -1), (s.Medi_kits_Btn, 2, 3),
            (s.Armours_Btn, 3, 0), (s.AirStrike_Btn, 4, 6), (s.Missiles_Btn, 5, 9),
        };
        foreach (var (click, slot, package) in tabs)
        {
            click();
            Assert.Equal(new[] { slot }, ShownOf(s.Active_Btns));
            Assert.Equal(new[] { slot }, ShownOf(s.OtherObjects));
            Assert.Equal(package >= 0, s.PackageBtns.activeSelf);
            Assert.True(package < 0 || s.Packages[package].activeSelf);
        }
        Assert.Equal(new[] { "Analytics: Shop / Coins / Viewing" }, IntegrationManager.Instance.Sent);
    }

    [Fact]
    public void PickingAPackLeavesOnePackageShown()
    {
        shop s = Open();
        // Each pack tab owns three packages in this order, so pack p of tab t is index t*3 + p -
        // 1; for example, Medi-kits pack 2 is package 4.
        Action[] tabs = { s.Armours_Btn, s.Medi_kits_Btn, s.AirStrike_Btn, s.Missiles_Btn };
        for (int tab = 0; tab < 4; tab++)
        {
            tabs[tab]();
            for (int pack = 1; pack <= 3; pack++)
            {
                s.Pkg_Btn(pack);
                Assert.Equal(new[] { tab * 3 + pack - 1 }, ShownOf(s.Packages));
            }
        }
    }

    [Fact]
    public void BuyingSecondaryWeaponsWithCoinsAndGold()
    {
        // Weapon 1 costs 3200 coins and 8 gold (10000 to 6800, 25 to 17); weapon 2 costs 6500 and
        // 15 (6800 to 300, 17 to 2).
        shop s = Open(("TotalCoins", 10000), ("TotalGold", 25), ("Missiles", 7));
        s.Buy_Weapons(1);
        Assert.False(s.Weapon_BuyBtn[0].activeSelf);
        Assert.True(s.Purchased_PopUp.activeSelf);
        Assert.Equal("6800", MainMenu.Instance.Cash_Text.text);
        Assert.Equal("17", MainMenu.Instance.Gold_Text.text);
        s.Buy_Weapons(2);
        Assert.False(s.Weapon_BuyBtn[1].activeSelf);
        Assert.Equal("300", MainMenu.Instance.Cash_Text.text);
        Assert.Equal("2", MainMenu.Instance.Gold_Text.text);
        Assert.Equal(2, PlayerPrefs.GetInt("Missiles", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("BoughtRPG_Weapon", 0));
        Assert.False(s.Warning_PopUp.activeSelf);

        // 6000 coins fall short of weapon 2's 6500, so no purchase key is written.
        s = Open(("TotalCoins", 6000), ("TotalGold", 100));
        s.Buy_Weapons(2);
        Assert.True(s.Warning_PopUp.activeSelf);
        Assert.Equal(new[] { 5 }, ShownOf(MainMenu.Instance.Back_Btns));
        Assert.True(s.Weapon_BuyBtn[1].activeSelf);
        Assert.False(PlayerPrefs.HasKey("BoughtRPG_Weapon"));
    }

    [Fact]
    public void BuyingPowerUpPacks()
    {
        shop s = Open(("TotalCoins", 20000), ("TotalGold", 30), ("Armour", 2), ("HealthPack", 2), ("Grenades", 2), ("Missiles", 2));
        // The prices follow from the balances: armour pack 3 costs 4500 coins and 10 gold, health
        // pack 1 costs 1200 and 3, grenade pack 2 costs 2000 and 3, and missile pack 3 costs 4000
        // and 6.
        var packs = new (Action<int> buy, int pack, string key, int size, string coins, string gold)[]
        {
            (s.Buy_Armour, 3, "Armour", 5, "15500", "20"), (s.Buy_HealthPack, 1, "HealthPack", 1, "14300", "17"),
            (s.Buy_Grenade, 2, "Grenades", 3, "12300", "14"), (s.Buy_Missile, 3, "Missiles", 5, "8300", "8"),
        };
        foreach (var (buy, pack, key, size, coins, gold) in packs)
        {
            buy(pack);
            Assert.Equal(2 + size, PlayerPrefs.GetInt(key, 0));
            Assert.Equal(coins, MainMenu.Instance.Cash_Text.text);
            Assert.Equal(gold, MainMenu.Instance.Gold_Text.text);
        }
        Assert.False(s.Warning_PopUp.activeSelf);
        // A second armour pack 3 needs 10 gold but only 8 remain, so the purchase fails even
        // though 8300 coins would cover it.
        s.Buy_Armour(3);
        Assert.True(s.Warning_PopUp.activeSelf);
        Assert.Equal(new[] { 5 }, ShownOf(MainMenu.Instance.Back_Btns));
        Assert.Equal(7, PlayerPrefs.GetInt("Armour", 0));
        Assert.Equal(8300, PlayerPrefs.GetInt("TotalCoins", 0));
    }

    [Fact]
    public void EquippingASecondaryWeapon()
    {
        shop s = Open();
        // Weapons are numbered from 1: weapon n saves n and shows Equipped_Btn[n - 1] alone.
        s.Equip_Weapons(2);
        Assert.Equal(2, PlayerPrefs.GetInt("Secondary_Weapon", 0));
        Assert.True(s.Equipped_Btn[1].activeSelf && !s.Equipped_Btn[0].activeSelf);
        s.Equip_Weapons(1);
        Assert.Equal(1, PlayerPrefs.GetInt("Secondary_Weapon", 0));
        Assert.True(s.Equipped_Btn[0].activeSelf && !s.Equipped_Btn[1].activeSelf);
    }

    [Fact]
    public void PlayingTheChosenLevel()
    {
        shop s = Open();
        MainMenu.Instance.Level = 3;
        MainMenu.Instance.Menu.SetActive(true);
        s.ShopPlay_Btn();
        Assert.Equal(3, PlayerPrefs.GetInt("LevelNo", 0));
        Assert.False(s.TopBar.activeSelf || MainMenu.Instance.Menu.activeSelf);
        Assert.True(MainMenu.Instance.Shop.activeSelf && s.LoadingScreen.activeSelf);
        Assert.Equal(new[] { "Analytics: Level = 3", "Interstitial shown", "Banner hidden" }, IntegrationManager.Instance.Sent);
        // Five frames pass, and AsyncOperation's progress rises a tenth each frame, so the bar
        // reads 0.5; one more second takes it to 1.
        PlayerLoop.Run(5 * PlayerLoop.FrameTime);
        Assert.Equal(0.5f, MainMenu.Instance.LoadingBar.fillAmount, 3);
        PlayerLoop.Run(1);
        Assert.Equal(1f, MainMenu.Instance.LoadingBar.fillAmount);

        // With AddsFree and GamePlayedForFirstTime saved, the menu stays up and no interstitial or
        // banner call is made.
        s = Open(("AddsFree", 1), ("GamePlayedForFirstTime", 1));
        MainMenu.Instance.Menu.SetActive(true);
        s.ShopPlay_Btn();
        Assert.True(MainMenu.Instance.Menu.activeSelf && s.LoadingScreen.activeSelf);
        Assert.Equal(new[] { "Analytics: Level = 1" }, IntegrationManager.Instance.Sent);
    }

    [Fact]
    public void DownloadingThePatchThenPlaying()
    {
        shop s = Open();
        // Level 2 picks patch index 1 and the second poll. Run(1) is 60 frames, and at 5 degrees a
        // frame the circle ends at 300.
        MainMenu.Instance.Level = 2;
        s.Call_DownloadingScreen();
        PlayerLoop.Run(1);
        Assert.True(s.DownloadingBar.activeSelf);
        Assert.Contains("Loading circle: 300 degrees", Scene.Screen()); // 5 degrees a frame
        Assert.NotNull(CachingLoadExample.Instance.Patches[1]);
        PlayerLoop.Run(2);
        Assert.False(s.DownloadingBar.activeSelf);
        Assert.True(s.LoadingScreen.activeSelf);
    }

    [Fact]
    public void APatchThatCannotBeHadLeavesTheBarUp()
    {
        shop s = Open();
        // Level stays 1 from Build, so patch 0 is fetched; with no file the download logs its
        // error and Patches[0] stays null.
        CachingLoadExample.Instance.PatchURLs[0] = "file://" + Path.Combine(Patches, "missing");
        s.Call_DownloadingScreen();
        PlayerLoop.Run(7);
        Assert.Null(CachingLoadExample.Instance.Patches[0]);
        Assert.True(s.DownloadingBar.activeSelf);
        Assert.False(s.LoadingScreen.activeSelf);
        CachingLoadExample.Instance.Patches[0] = new AssetBundle(); // the poll is still going
        PlayerLoop.Run(3);
        Assert.True(s.LoadingScreen.activeSelf);
    }

    [Fact]
    public void ClosingAndAnsweringThePopups()
    {
        shop s = Open(("TotalCoins", 0));
        s.Buy_Grenade(1);
        s.Warning_Back_Btn();
        Assert.False(s.Warning_PopUp.activeSelf || s.Purchased_PopUp.activeSelf || s.AlreadyEquip_PopUp.activeSelf);
        Assert.Equal(new[] { 3 }, ShownOf(MainMenu.Instance.Back_Btns));
        s.FirstWarning_Back_Btn();
        Assert.False(s.FirstTimeWarning.activeSelf);
        s.Buy_Grenade(1);
        // Answering Buy instead opens the in-app popup and switches to slot 0, the coins slot.
        s.Warning_Buy_Btn();
        Assert.False(s.Warning_PopUp.activeSelf);
        Assert.True(MainMenu.Instance.InAPP_PopUP.activeSelf && MainMenu.Instance.Back_Btns[6].activeSelf);
        Assert.Equal(new[] { 0 }, ShownOf(s.OtherObjects));
    }

    [Fact]
    public void GoingBackToLevelSelection()
    {
        shop s = Open();
        s.ShopBack_Btn();
        Assert.True(MainMenu.Instance.LevelSelection.activeSelf);
        Assert.False(MainMenu.Instance.Shop.activeSelf);
        Assert.Equal(new[] { 2 }, ShownOf(MainMenu.Instance.Back_Btns));
    }

    [Fact]
    public void StopBannerHidesTheBannerEveryFrame()
    {
        // While StopBanner is set, Update hides the banner each frame. IntegrationManager sends
        // only on a change, so after re-showing the banner by hand, the next frame hides it again.
        shop s = Open();
        PlayerLoop.Frame();
        Assert.True(IntegrationManager.Instance.BannerShown);
        s.StopBanner = true;
        PlayerLoop.Frame();
        Assert.False(IntegrationManager.Instance.BannerShown);
        IntegrationManager.Instance.BannerShown = true;
        PlayerLoop.Frame();
        Assert.False(IntegrationManager.Instance.BannerShown);
    }
}
