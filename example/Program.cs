// The host's part, since no Unity runs here: builds in code the objects that the shop's scene
// would hold, runs frames, and clicks shop's buttons from typed lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    // How many objects each array holds, as many as the scripts' loops and indexes need.
    static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>
    {
        ["Equipped_Btn"] = 2, ["Weapon_BuyBtn"] = 2, ["OtherObjects"] = 6, ["Active_Btns"] = 6,
        ["StoreInvenotry_Btns"] = 3, ["Packages"] = 12, ["Weapons"] = 8, ["LR_Btns"] = 2,
        ["Weapon_Equpped"] = 5, ["Equip_Weapon"] = 5, ["Back_Btns"] = 7,
    };
    // The fields whose objects a freshly opened shop shows; all others start hidden.
    static readonly string[] Shown = { "TopBar", "FirstTimeWarning", "PlayOff_Btn", "Shop", "Weapon_BuyBtn" };
    public static readonly List<GameObject> Objects = new List<GameObject>();

    /// <summary>Builds the scene, with the patches' URLs in patchFolder, ready for its first frame.</summary>
    public static void Build(string patchFolder)
    {
        PlayerLoop.Clear();
        Objects.Clear();
        // The last scene's shop is gone, as a destroyed object is null in Unity.
        shop.Instance = null;
        GameObject host = new GameObject("Scene");
        MainMenu menu = host.AddComponent<MainMenu>();
        host.AddComponent<IntegrationManager>();
        CachingLoadExample loader = host.AddComponent<CachingLoadExample>();
        shop store = host.AddComponent<shop>();
        Fill(menu);
        Fill(store);
        menu.Level = 1;
        menu.LoadingBar = new GameObject("LoadingBar").AddComponent<Image>();
        menu.Cash_Text = new GameObject("Cash_Text").AddComponent<Text>();
        menu.Gold_Text = new GameObject("Gold_Text").AddComponent<Text>();
        menu.Btn_AudioSource = new GameObject("Btn_AudioSource").AddComponent<AudioSource>();
        foreach (GameObject weapon in store.Weapons)
        {
            new GameObject("Buy").transform.SetParent(weapon.transform);
        }
        loader.PatchURLs = Enumerable.Range(1, 5)
            .Select(n => "file://" + Path.GetFullPath(Path.Combine(patchFolder, "Patch" + n))).ToArray();
    }

    static void Fill(MonoBehaviour behaviour)
    {
        foreach (FieldInfo field in behaviour.GetType().GetFields())
        {
            if (field.FieldType == typeof(GameObject))
            {
                field.SetValue(behaviour, Make(field.Name, field.Name));
            }
            else if (field.FieldType == typeof(GameObject[]))
            {
                field.SetValue(behaviour, Enumerable.Range(0, Sizes[field.Name])
                    .Select(i => Make(field.Name + "[" + i + "]", field.Name)).ToArray());
            }
        }
    }

    static GameObject Make(string name, string field)
    {
        GameObject made = new GameObject(name);
        made.SetActive(Shown.Contains(field));
        Objects.Add(made);
        return made;
    }

    /// <summary>Carries out one typed line: a method of shop with its int argument, a field of shop or MainMenu with its value, or wait S.</summary>
    public static void Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        MethodInfo method = typeof(shop).GetMethod(words[0]);
        FieldInfo field = typeof(shop).GetField(words[0]) ?? typeof(MainMenu).GetField(words[0]);
        if (words[0] == "wait")
        {
            PlayerLoop.Run(double.Parse(words[1]));
        }
        else if (method != null)
        {
            method.Invoke(shop.Instance, words.Skip(1).Select(w => (object)int.Parse(w)).ToArray());
        }
        else if (field != null)
        {
            object target = field.DeclaringType == typeof(shop) ? shop.Instance : MainMenu.Instance;
            field.SetValue(target, Convert.ChangeType(words[1], field.FieldType));
        }
        else
        {
            Console.WriteLine("Unknown: " + line);
        }
    }

    /// <summary>The names of the shown objects and their shown children, the balances, the bar and the circle.</summary>
    public static string Screen()
    {
        List<string> shown = new List<string>();
        foreach (GameObject made in Objects.Where(o => o.activeSelf))
        {
            shown.Add(made.name);
            for (int i = 0; i < made.transform.childCount; i++)
            {
                GameObject child = made.transform.GetChild(i).gameObject;
                if (child.activeSelf)
                {
                    shown.Add(made.name + "/" + child.name);
                }
            }
        }
        System.Numerics.Quaternion turn = shop.Instance.Loading_Circle.transform.rotation;
        double angle = (2 * Math.Atan2(turn.Z, turn.W) * 180 / Math.PI + 360) % 360;
        return "Shown: " + string.Join(" ", shown) + "\nCoins: " + MainMenu.Instance.Cash_Text.text
            + "  Gold: " + MainMenu.Instance.Gold_Text.text + "  Loading bar: " + MainMenu.Instance.LoadingBar.fillAmount.ToString("0.0")
            + "  Loading circle: " + angle.ToString("0") + " degrees";
    }

    public static void Main(string[] args)
    {
        Build(args.Length > 0 ? args[0] : "stubs/patches");
        PlayerLoop.Frame();
        Console.WriteLine(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line);
            try
            {
                Do(line);
                PlayerLoop.Frame();
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + (e.InnerException ?? e).Message);
            }
            Console.WriteLine(Screen());
        }
    }
}
