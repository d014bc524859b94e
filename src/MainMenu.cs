/*
 * Holds the main menu's panels, loading bar, balance texts and button sound, which other scripts
 * reach through Instance once Awake has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public static MainMenu Instance;
    public GameObject Menu, Shop, LevelSelection, InAPP_PopUP;
    public GameObject[] Back_Btns;
    public Image LoadingBar;
    public Text Cash_Text, Gold_Text;
    public AudioSource Btn_AudioSource;
    // The chosen level's number, which the level selection sets.
    public int Level;
    void Awake()
    {
        Instance = this;
    }
    public void Btn_Sound()
    {
        Btn_AudioSource.Play();
    }
    public void CloseAll_Back_Btns()
    {
        // Hides every back button; an empty array skips the loop.
        for (int a = 0; a <= Back_Btns.Length - 1; a++)
        {
            Back_Btns[a].SetActive(false);
        }
    }
}
