/*
 * Drives the main menu: panel switching, the sound toggle, the control choice, the helicopter shop
 * and level launch, with progress kept in PlayerPrefs. UI buttons call buttonsarg with a name
 * string that picks which panels to show and which ad calls to make. Browsing models takes two
 * steps: NextPrevModel changes HeliModelIndex and starts an animation, and when that animation
 * state exits, ModelSwitching calls NextModel through the static instance to show the new model
 * and its buy or select button. levelSelection stores the level and its reward in statics, then
 * loads the next scene two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Main_Menu : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start; ModelSwitching reaches NextModel through it, so it is null until this
    /// menu has started.
    /// </summary>
    public static Main_Menu instance;
    public GameObject MainMenuPanel, ShopPanel, LevelselectionPanel, QuitPanel, SettingPanel, BuyPanel, LoadingPanel;
    public static bool SoundOnOff;
    public GameObject SoundButton;
    public Sprite[] Sound;
    public GameObject[] HeliModels;
    /// <summary>
    /// Index into HeliModels of the model on show, also saved under the HeliModels key so the same
    /// model appears on the next visit.
    /// </summary>
    public static int HeliModelIndex;
    public GameObject Buybtn, Selectbtn;
    public GameObject Levels;
    /// <summary>
    /// Reward per level, indexed by level number minus one.
    /// </summary>
    public int[] Reward;
    /// <summary>
    /// Static, like CurrentReward and currentPlayer, so the value outlives the scene change done by
    /// Load.
    /// </summary>
    public static int currentLevel = 1;
    public static int CurrentReward;
    public GameObject next, Prev;
    public Text TotalCash, PriceText;
    public GameObject priceimg;
    public static int currentPlayer;
    public GameObject TiltButton, TouchButton;
    public AudioSource menuMusic, buttonSound;
    public AudioSource heliSound;

    public static int Currenttimer = 1;
    void Awake()
    {
        // Unlocks level buttons 0 through the saved level value inclusive; with level 2 saved, the
        // first three children become clickable.
        for (int i = 0; i <= PlayerPrefs.GetInt("level"); i++)
        {
            Levels.transform.GetChild(i).GetComponent<Button>().interactable = true;
        }
    }

    // Use this for initialization
    void Start()
    {
        print(PlayerPrefs.GetInt("levels"));
        CurrentReward = 0;
        // Sound state mirrors the global AudioListener pause, so it matches whatever was set
        // before this scene loaded.
        SoundOnOff = !AudioListener.pause;
        HeliModelIndex = 0;
        // Control 0 means tilt and 1 means touch; the button for the current choice is disabled so
        // that only the other can be pressed.
        if (PlayerPrefs.GetInt("Control") == 0)
        {
            TiltButton.GetComponent<Button>().interactable = false;
        }

        if (PlayerPrefs.GetInt("Control") == 1)
        {
            TouchButton.GetComponent<Button>().interactable = false;
        }

        instance = this;
        if (SoundOnOff == false)
            SoundButton.GetComponent<Button>().image.sprite = Sound[0];
        else
            SoundButton.GetComponent<Button>().image.sprite = Sound[1];
        // Model 0 is marked owned on every start.
        PlayerPrefs.SetInt("Heli0", 1);
        HeliModelIndex = PlayerPrefs.GetInt("HeliModels");
        // The buy and select buttons are switched only when the saved model is owned; otherwise
        // they keep their state from the scene.
        if (PlayerPrefs.GetInt("Heli" + HeliModelIndex) == 1)
        {
            Buybtn.SetActive(false);
            Selectbtn.SetActive(true);
        }
        HeliModels[HeliModelIndex].SetActive(true);

        // This flag decides whether the menu opens straight on level selection instead of the main
        // panel.
        if (Game_Manager.levelSelectionbool)
        {
            LevelselectionPanel.SetActive(true);
            MainMenuPanel.SetActive(false);

            AdsManager.Instance.HideBanner();
            AdsManager.Instance.Nativealargedestroy();
        }
        else
        {
            AdsManager.Instance.ShowBannerAtTopLeft();
            AdsManager.Instance.Nativealargedestroy();
        }

    }

    // Update is called once per frame
    void Update()
    {
        TotalCash.text = PlayerPrefs.GetInt("Cash").ToString();
        // The price is index times 1000, so model 0 costs 0 and model 3 costs 3000.
        PriceText.text = (HeliModelIndex * 1000).ToString();
    }

    public void levelTime(int timernum)
    {
        Currenttimer = timernum;
    }

    /// <summary>
    /// Each branch compares btnname to a fixed string; a name that matches none of them does
    /// nothing.
    /// </summary>
    public void buttonsarg(string btnname)
    {
        if (btnname == "Play")
        {
            MainMenuPanel.SetActive(false);
            ShopPanel.SetActive(true);
            buttonSound.Play();
            heliSound.enabled = true;

            AdsManager.Instance.ShowBannerAtTopRight();
            AdsManager.Instance.Nativealargedestroy();
        }
        else if (btnname == "Quit")
        {
            QuitPanel.SetActive(true);
            MainMenuPanel.SetActive(false);
            buttonSound.Play();

            AdsManager.Instance.ShowAppLovin();
            AdsManager.Instance.ShowBannerAtTopLeft();
            AdsManager.Instance.Nativealargedestroy();
        }
        else if (btnname == "Setting")
        {
            SettingPanel.SetActive(true);
            MainMenuPanel.SetActive(false);
            buttonSound.Play();

            AdsManager.Instance.ShowBannerAtBottom();
        }
        else if (btnname == "Yes")
        {
            Application.Quit();
            buttonSound.Play();
        }
        else if (btnname == "No")
        {
            MainMenuPanel.SetActive(true);
            QuitPanel.SetActive(false);
            buttonSound.Play();

            AdsManager.Instance.ShowBannerAtTopLeft();
            AdsManager.Instance.Nativealargedestroy();
        }
        else if (btnname == "SoundOnOff")
        {
            // The sprite shows Sound[0] when sound is off and Sound[1] when it is on, and the
            // global listener pause follows the same flag.
            SoundOnOff = !SoundOnOff;
            if (SoundOnOff == false)
                SoundButton.GetComponent<Button>().image.sprite = Sound[0];
            else
                SoundButton.GetComponent<Button>().image.sprite = Sound[1];
            if (SoundOnOff)
            {
                AudioListener.pause = false;
            }
            else
                AudioListener.pause = true;
        }
        else if (btnname == "Next")
        {
            HeliAnimation.instance.HeliAnim();
        }
        else if (btnname == "Prev")
        {
            HeliAnimation.instance.HeliAnim();
        }

        else if (btnname == "BuyModel")
        {
            // Compares cash with index times 1000, then marks the model owned and deducts the
            // price, so 2500 cash buying index 2 leaves 500. Without enough cash, the buy panel
            // opens instead.
            if (PlayerPrefs.GetInt("Cash") >= (HeliModelIndex) * 1000)
            {
                PlayerPrefs.SetInt("Heli" + HeliModelIndex, 1);
                PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") - (HeliModelIndex) * 1000);

                Selectbtn.SetActive(true);
                Buybtn.SetActive(false);
                PlayerPrefs.SetInt("Heli", HeliModelIndex);
                buttonSound.Play();
            }
            else
            {
                BuyPanel.SetActive(true);
                ShopPanel.SetActive(false);


                AdsManager.Instance.ShowBannerAtBottom();
            }
        }
        else if (btnname == "Select")
        {
            // Static, so the chosen model index is still readable after the level scene loads.
            currentPlayer = HeliModelIndex;
            LevelselectionPanel.SetActive(true);
            ShopPanel.SetActive(false);
            buttonSound.Play();
            heliSound.Stop();

            AdsManager.Instance.HideBanner();
            AdsManager.Instance.Nativealargedestroy();
        }
        else if (btnname == "ShopBack")
        {
            ShopPanel.SetActive(false);
            MainMenuPanel.SetActive(true);
            buttonSound.Play();

            AdsManager.Instance.ShowBannerAtTopLeft();
            AdsManager.Instance.Nativealargedestroy();
        }
        else if (btnname == "LevelSelectionBack")
        {
            LevelselectionPanel.SetActive(false);
            ShopPanel.SetActive(true);
            buttonSound.Play();
            heliSound.Play();

            AdsManager.Instance.ShowAppLovin();
            AdsManager.Instance.ShowBannerAtTopRight();
            AdsManager.Instance.Nativealargedestroy();
        }
        else if (btnname == "Settingback")
        {
            SettingPanel.SetActive(false);
            MainMenuPanel.SetActive(true);
            buttonSound.Play();

            AdsManager.Instance.ShowBannerAtTopLeft();
            AdsManager.Instance.nativeaddLarge();
        }

        else if (btnname == "Tilt")
        {
            // The control choice is saved so that Start can restore the disabled button on the
            // next visit.
            PlayerPrefs.SetInt("Control", 0);
            TiltButton.GetComponent<Button>().interactable = false;
            TouchButton.GetComponent<Button>().interactable = true;
            buttonSound.Play();
        }
        else if (btnname == "Touch")
        {
            PlayerPrefs.SetInt("Control", 1);
            TouchButton.GetComponent<Button>().interactable = false;
            TiltButton.GetComponent<Button>().interactable = true;
            buttonSound.Play();
        }
        else if (btnname == "addCash")
        {
            BuyPanel.SetActive(true);
            ShopPanel.SetActive(false);

            AdsManager.Instance.ShowBannerAtBottom();
        }
        else if (btnname == "buyBack")
        {
            BuyPanel.SetActive(false);
            ShopPanel.SetActive(true);

            AdsManager.Instance.ShowBannerAtTopRight();
        }
    }

    /// <summary>
    /// Runs after the switch animation exits. It hides every model, shows the one at
    /// HeliModelIndex, brings back the arrows hidden by NextPrevModel and picks buy or select from
    /// the owned flag.
    /// </summary>
    public void NextModel()
    {
        next.SetActive(true);
        Prev.SetActive(true);
        foreach (GameObject mod in HeliModels)
        {
            mod.SetActive(false);
        }
        HeliModels[HeliModelIndex].SetActive(true);

        if (PlayerPrefs.GetInt("Heli" + HeliModelIndex) == 1)
        {
            Buybtn.SetActive(false);
            Selectbtn.SetActive(true);
            PlayerPrefs.SetInt("HeliModels", HeliModelIndex);
        }
        else
        {
            Buybtn.SetActive(true);
            Selectbtn.SetActive(false);
        }
    }
    /// <summary>
    /// Hides both arrows until NextModel runs, which blocks another step while the animation plays.
    /// The index wraps both ways: with 4 models, Next from 3 gives 0 and Prev from 0 gives 3.
    /// </summary>
    public void NextPrevModel(string name)
    {
        HeliAnimation.instance.HeliAnim();
        next.SetActive(false);
        Prev.SetActive(false);
        if (name == "Next")
        {
            HeliModelIndex++;
            if (HeliModelIndex > HeliModels.Length - 1)
            {
                HeliModelIndex = 0;
            }
        }
        else
        {
            HeliModelIndex--;
            if (HeliModelIndex < 0)
            {
                HeliModelIndex = HeliModels.Length - 1;
            }
        }
        PlayerPrefs.SetInt("HeliModels", HeliModelIndex);
    }

    public void levelSelection(int levelNum)
    {
        currentLevel = levelNum;
        // Level numbers start at 1, so level 1 reads Reward[0].
        CurrentReward = Reward[currentLevel - 1];
        LoadingPanel.SetActive(true);
        heliSound.Stop();
        // Invoke calls Load by name two seconds later, and the loading panel stays visible in the
        // meantime.
        Invoke("Load", 2);

        AdsManager.Instance.ShowInterstitial();
        AdsManager.Instance.ShowBannerAtTopLeft();
        AdsManager.Instance.Nativealargedestroy();
    }
    void Load()
    {
        // Loads the scene after this one in build order, asynchronously.
        Application.LoadLevelAsync(Application.loadedLevel + 1);
    }

    /// <summary>
    /// Opens a store page in the browser.
    /// </summary>
    public void gif()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.moregames&hl=en");
    }
}

/// <summary>
/// Animator state behaviour: when a state whose anim field is "Gone" exits, it asks the menu to
/// show the model at the new index.
/// </summary>
public class ModelSwitching : StateMachineBehaviour
{
    public string anim;
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (anim == "Gone")
        {
            Main_Menu.instance.NextModel();
        }
    }
}
