using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine and the scripts' Instance fields are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ShopTests
{
    static readonly string Patches = Path.Combine(AppContext.BaseDirectory, "../../../../stubs/patches");

    /// <summary>Opens the shop on a fresh scene whose saved game holds just the given keys.</summary>
    static shop Open(params (string key, int value)[] saved)
    {
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in saved)
        {
            PlayerPrefs.SetInt(key, value);
        }
        Scene.Build(Patches);
        PlayerLoop.Frame();
        return shop.Instance;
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
        shop s = Open(("TotalCoins", 21500));
        s.Weapons_ButtonCheck(0);
        s.Buy_Weapon();
        Assert.False(s.Weapons[0].transform.FindChild("Buy").gameObject.activeSelf);
        Assert.True(s.Weapon_Equpped[0].activeSelf && s.LR_Btns[0].activeSelf && s.LR_Btns[1].activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstTime", 0));

        s.Weapons_ButtonCheck(2);
        Assert.Equal(new[] { 2 }, Array.FindAll(new[] { 0, 1, 2, 3, 4, 5, 6, 7 }, i => s.Weapons[i].activeSelf));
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
        s.Weapons_ButtonCheck(3);
        s.Equip_Secondary_Weapon();
        Assert.Equal(3, PlayerPrefs.GetInt("Secondary_Weapon", 0));
        Assert.True(s.Weapon_Equpped[3].activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstTime", 0));
        Assert.False(s.PlayOff_Btn.activeSelf);
        Assert.All(s.StoreInvenotry_Btns, b => Assert.True(b.activeSelf));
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
}
