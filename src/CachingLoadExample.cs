using UnityEngine;
using System.Collections;

public class CachingLoadExample : MonoBehaviour
{
    public static CachingLoadExample Instance;
    // Where each level's patch is downloaded from; the scene sets them.
    public string[] PatchURLs;
    public AssetBundle[] Patches = new AssetBundle[5];
    void Awake()
    {
        Instance = this;
    }
    /// <summary>
    /// Downloads the patch that the chosen level needs, and starts shop's matching poll, which
    /// loads the level once the patch is in.
    /// </summary>
    public void MainCall()
    {
        int n = MainMenu.Instance.Level - 1;
        StartCoroutine(Download(n));
        shop s = shop.Instance;
        IEnumerator[] polls = { s.Patch1Active(), s.Patch2Active(), s.Patch3Active(), s.Patch4Active(), s.Patch5Active() };
        s.StartCoroutine(polls[n]);
    }
    IEnumerator Download(int n)
    {
        WWW www = WWW.LoadFromCacheOrDownload(PatchURLs[n], 1);
        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.error);
            yield break;
        }
        Patches[n] = www.assetBundle;
    }
}
