using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Gameplay HUD. The held-button flags are set by the HUD buttons and read by Player_Controller.
/// </summary>
public class Game_Manager : MonoBehaviour
{
    public static Game_Manager instance;
    // Read by Main_Menu.Start: when set, the menu opens on level selection.
    public static bool levelSelectionbool;
    public Text Altitudetxt, direction;
    public GameObject tunnelahead, GamePlaypanel, LevelFailedpanel;
    public bool isFire, isleft, isright, isup, isdown;

    void Awake()
    {
        instance = this;
    }

    public void _levelFailed()
    {
        GamePlaypanel.SetActive(false);
        LevelFailedpanel.SetActive(true);
    }

    // The level failed panel's button: back to the menu's level selection.
    public void BackToLevelSelection()
    {
        levelSelectionbool = true;
        SceneManager.LoadScene(0);
    }
}
