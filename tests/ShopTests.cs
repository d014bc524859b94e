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
}
