/*
 * Runs a game's main menu: the car and level pickers, settings toggles, leaderboard, coin shop and
 * level loading. Awake reads saved sound, coin and control settings from ObscuredPrefs. Start
 * leaves only the car picker visible, marks the first three cars and levels unlocked, and loads
 * best results and saved unlocks. Every frame, Update redraws the coins, stat bars, arrows and buy
 * or select buttons from carSelectNo and levelNo, which Sag and Sol change. Update also handles
 * Escape to close panels. The buy buttons take coins and save an unlock flag, or open the coin
 * panel when the balance is too low.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class MenuController : MonoBehaviour
{

    public GameObject carSelect, levelSelect;
    public GameObject settingMenu, siralamaMenu, paraSatinAlMenu, costimizeMenu, loadingMenu;
    public GameObject[] carShow;
    public GameObject[] oklar, oklar1;
    public Image driftGuc, speedGuc, accGuc, levelImage;
    public Image volumeCheck, effectCheck, gameController;
    public Text bestScoreText, bestTimeText;
    public Material[] arabaColor;
    public Color[] colors;
    float driftGucScore, hizGucScore, accGucScore;
    int levelNo;
    int ses, sesEfect;
    int oynamaSekli;
    float volume;
    AudioSource gameSound;
    /// <summary>
    /// Static, so the chosen car index keeps its value when this menu scene is loaded again in the
    /// same session.
    /// </summary>
    public static int carSelectNo = 0;
    ObscuredFloat toplamPara;
    public Text[] toplamParaText;
    public GameObject carParaGameObject, levelParaGameObject;
    public Text carParaText, levelParaText;
    public Sprite[] carSelectSprite;
    public Image carSelectButtonImage, levelSelectbuttonImage;
    public Text carSelectButtonText, levelSelectButtonText;
    public Text baglantiYokText, paraSatinAlText;
    /// <summary>
    /// Static online flag, false until BaglantiTesti finishes. SiralamaButton and SiralamaButonlari
    /// check it before showing leaderboards.
    /// </summary>
    public static bool baglantiDurumu;
    /// <summary>
    /// Coins offered for watching a video. Start sets it to 8500 and ParaSatinAl lowers it each
    /// time the coin panel opens.
    /// </summary>
    ObscuredFloat paraIzle;
    /// <summary>
    /// Start reads this counter modulo 3 and modulo 5 to decide whether to show ads.
    /// </summary>
    public static int videoReklamSay;
    public Image loadingImage;
    public Sprite[] bolumResimleri = new Sprite[15];
    public Sprite[] controlResimleri = new Sprite[2];

    /// <summary>
    /// Indexed by levelNo + 1, so slot 0 is never loaded and slots 1 to 15 hold the 15 levels.
    /// </summary>
    float[] bestScore = new float[16];
    float[] bestTime = new float[16];
    /// <summary>
    /// Lock flags where 1 means unlocked and 0 means locked. Any other value matches neither branch
    /// in the menu methods.
    /// </summary>
    ObscuredInt[] carKilit = new ObscuredInt[10];
    ObscuredInt[] bolumKilit = new ObscuredInt[15];
    /// <summary>
    /// Prices share their index with carKilit and bolumKilit.
    /// </summary>
    public ObscuredFloat[] carPara = new ObscuredFloat[10];
    public ObscuredFloat[] bolumPara = new ObscuredFloat[15];
    /// <summary>
    /// Filled by name lookup each time CostumizeButton opens the customize panel.
    /// </summary>
    GameObject[] arabaColorButtonColor = new GameObject[8];
    void Awake()
    {
        
        // A value of 0 for "Ses" means music at volume 0.4 and 1 means muted. Any other value
        // leaves volume at 0 and the checkmark as set in the scene.
        ses = ObscuredPrefs.GetInt("Ses");
        sesEfect = ObscuredPrefs.GetInt("SesEfect");
        toplamPara = ObscuredPrefs.GetFloat("ToplamPara");
        oynamaSekli = ObscuredPrefs.GetInt("Oynama");
        gameSound = GameObject.Find("Sound").GetComponent<AudioSource>();
        if (ses == 0)
        {
            volume = 0.4f;
            volumeCheck.enabled = true;
        }
        else if (ses == 1)
        {
            volume = 0f;
            volumeCheck.enabled = false;
        }
    }

	void Start () {
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        // The interstitial is queued only when the counter modulo 3 equals 2 (for example 2, 5 or
        // 8), and it shows 3 seconds later through ReklamAc.
        if (videoReklamSay % 3 == 2)
        {
            Invoke("ReklamAc", 3);
        }
        // The connectivity check runs as a coroutine, so baglantiDurumu stays false during the
        // first frames.
        StartCoroutine("BaglantiTesti");
        carSelect.SetActive(true);
        levelSelect.SetActive(false);
        settingMenu.SetActive(false);
        siralamaMenu.SetActive(false);
        costimizeMenu.SetActive(false);
        paraSatinAlMenu.SetActive(false);
        loadingMenu.SetActive(false);
        toplamParaText[0].text = toplamPara.ToString();
        toplamParaText[1].text = toplamPara.ToString();
        toplamParaText[2].text = toplamPara.ToString();
        
        // This uses the default ad placement, shown only when the counter modulo 5 equals 2 and an
        // ad is ready.
        if (videoReklamSay % 5 == 2 && Advertisement.isReady())
        {
            Advertisement.Show();
        }
        // The first three cars and levels are forced unlocked on every start. The loops below
        // begin at 3, so saved keys for indexes 0 to 2 are never read.
        carKilit[0] = 1;
        carKilit[1] = 1;
        carKilit[2] = 1;
        bolumKilit[0] = 1;
        bolumKilit[1] = 1;
        bolumKilit[2] = 1;
        paraIzle = 8500;
        // Starts at 1 to match the levelNo + 1 indexing, reading keys "BestDrift1" to
        // "BestDrift15" and "BestTime1" to "BestTime15".
        for (int i = 1; i < bestScore.Length; i++)
        {
            bestScore[i] = ObscuredPrefs.GetFloat("BestDrift" + i.ToString());
            bestTime[i] = ObscuredPrefs.GetFloat("BestTime" + i.ToString());
        }
        for (int i = 3; i < carKilit.Length; i++)
        {
            carKilit[i] = ObscuredPrefs.GetInt("Car" + i.ToString());
        }
        for (int i = 3; i < bolumKilit.Length; i++)
        {
            bolumKilit[i] = ObscuredPrefs.GetInt("Level" + i.ToString());
        }
        // For sesEfect, 1 means effects off and 0 means on, which drives the checkmark.
        if (sesEfect == 1)
        {
            effectCheck.enabled = false;
        }
        else if (sesEfect == 0)
        {
            effectCheck.enabled = true;
        }
	}

    public IEnumerator BaglantiTesti()
    {
        // Any response without an error counts as online. A failed request sets the flag to false.
        WWW www = new WWW("https://www.google.com");
        yield return www;
        if (www.error != null)
        {
            baglantiDurumu = false;
        }
        else
        {
            baglantiDurumu = true;
            // Connects to Google Play services only after the request succeeds and only if not
            // already connected.
            if (GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED)
            {
                GooglePlayConnection.instance.connect();
            }
        }

    }
	void Update () {
        // The cast drops fractions, so a balance of 123.9 shows as 123.
        toplamParaText[0].text = "" + (int)toplamPara;
        toplamParaText[1].text = "" + (int)toplamPara;
        toplamParaText[2].text = "" + (int)toplamPara;
        // The bars show the stats CarShow set on the previous frame, because CarShow runs below
        // these lines.
        driftGuc.fillAmount = driftGucScore;
        speedGuc.fillAmount = hizGucScore;
        accGuc.fillAmount = accGucScore;
        gameSound.volume = volume;
        
        CarShow();
        LevelMenuOzellik();
        ParaSatinAlButtonAktif();
        
        // Each branch matches one exact set of open panels. A combination not listed, such as two
        // overlays open at once, makes Escape do nothing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The app quits only from the car picker with no overlay open.
            if (carSelect.activeSelf && !siralamaMenu.activeSelf && !settingMenu.activeSelf && !paraSatinAlMenu.activeSelf && !costimizeMenu.activeSelf)
            {
                Application.Quit();
            }
            else if (levelSelect.activeSelf && !siralamaMenu.activeSelf && !settingMenu.activeSelf && !paraSatinAlMenu.activeSelf && !costimizeMenu.activeSelf)
            {
                carSelect.SetActive(true);
                levelSelect.SetActive(false);
            }
            else if (levelSelect.activeSelf && siralamaMenu.activeSelf && !settingMenu.activeSelf && !paraSatinAlMenu.activeSelf && !costimizeMenu.activeSelf)
            {
                carSelect.SetActive(false);
                levelSelect.SetActive(true);
                siralamaMenu.SetActive(false);
            }
            else if (levelSelect.activeSelf && !siralamaMenu.activeSelf && settingMenu.activeSelf && !paraSatinAlMenu.activeSelf && !costimizeMenu.activeSelf)
            {
                carSelect.SetActive(false);
                levelSelect.SetActive(true);
                settingMenu.SetActive(false);
            }
            else if (levelSelect.activeSelf && !siralamaMenu.activeSelf && !settingMenu.activeSelf && paraSatinAlMenu.activeSelf && !costimizeMenu.activeSelf)
            {
                carSelect.SetActive(false);
                levelSelect.SetActive(true);
                paraSatinAlMenu.SetActive(false);
            }
            else if (carSelect.activeSelf && siralamaMenu.activeSelf && !settingMenu.activeSelf && !paraSatinAlMenu.activeSelf && !costimizeMenu.activeSelf)
            {
                carSelect.SetActive(true);
                siralamaMenu.SetActive(false);
            }
            else if (carSelect.activeSelf && !siralamaMenu.activeSelf && settingMenu.activeSelf && !paraSatinAlMenu.activeSelf && !costimizeMenu.activeSelf)
            {
                carSelect.SetActive(true);
                settingMenu.SetActive(false);
            }
            else if (carSelect.activeSelf && !siralamaMenu.activeSelf && !settingMenu.activeSelf && paraSatinAlMenu.activeSelf && !costimizeMenu.activeSelf)
            {
                carSelect.SetActive(true);
                paraSatinAlMenu.SetActive(false);
            }
            else if (carSelect.activeSelf && !siralamaMenu.activeSelf && !settingMenu.activeSelf && !paraSatinAlMenu.activeSelf && costimizeMenu.activeSelf)
            {
                carSelect.SetActive(true);
                costimizeMenu.SetActive(false);
            }
        }	
	}
    void ReklamAc()
    {
        AndroidAdMobController.instance.ShowInterstitialAd();
    }
    void CarShow()
    {
        // Each case hides only the neighbouring models at n-1 and n+1, so it relies on the index
        // moving one step at a time. An index outside 0 to 9 matches no case and leaves models and
        // stats unchanged.
        switch (carSelectNo)
        {
            // Car 0 hides the left arrow, and car 1 shows it again.
            case 0:
                carShow[0].SetActive(true);
                carShow[1].SetActive(false);
                oklar[0].SetActive(false);
                driftGucScore = .1f;
                hizGucScore = .5f;
                accGucScore = .5f;
                break;
            case 1:
                oklar[0].SetActive(true);
                carShow[0].SetActive(false);
                carShow[1].SetActive(true);
                carShow[2].SetActive(false);
                driftGucScore = .2f;
                hizGucScore = .52f;
                accGucScore = .52f;
                break;
            case 2:
                carShow[1].SetActive(false);
                carShow[2].SetActive(true);
                carShow[3].SetActive(false);
                driftGucScore = .3f;
                hizGucScore = .54f;
                accGucScore = .55f;
                break;
            case 3:
                carShow[2].SetActive(false);
                carShow[3].SetActive(true);
                carShow[4].SetActive(false);
                driftGucScore = .4f;
                hizGucScore = .56f;
                accGucScore = .58f;
                break;
            case 4:
                carShow[3].SetActive(false);
                carShow[4].SetActive(true);
                carShow[5].SetActive(false);
                driftGucScore = .45f;
                hizGucScore = .6f;
                accGucScore = 0.61f;
                break;
            case 5:
                carShow[4].SetActive(false);
                carShow[5].SetActive(true);
                carShow[6].SetActive(false);
                driftGucScore = .5f;
                hizGucScore = .64f;
                accGucScore = 0.65f;
                break;
            case 6:
                carShow[5].SetActive(false);
                carShow[6].SetActive(true);
                carShow[7].SetActive(false);
                driftGucScore = .55f;
                hizGucScore = .68f;
                accGucScore = .68f;
                break;
            case 7:
                carShow[6].SetActive(false);
                carShow[7].SetActive(true);
                carShow[8].SetActive(false);
                driftGucScore = .6f;
                hizGucScore = .72f;
                accGucScore = .74f;
                break;
            // Car 8 shows the right arrow, and car 9 hides it because it is the last car.
            case 8:
                carShow[7].SetActive(false);
                carShow[8].SetActive(true);
                carShow[9].SetActive(false);
                oklar[1].SetActive(true);
                driftGucScore = .7f;
                hizGucScore = .8f;
                accGucScore = 0.74f;
                break;
            case 9:
                carShow[8].SetActive(false);
                carShow[9].SetActive(true);
                oklar[1].SetActive(false);
                driftGucScore = .8f;
                hizGucScore = .85f;
                accGucScore = 0.74f;
                break;
        }

    }
    void ParaSatinAlButtonAktif()
    {
        // Runs every frame, so the button label and price follow the picker without any event.
        if (carKilit[carSelectNo] == 1)
        {
            carParaGameObject.SetActive(false);
            carSelectButtonImage.sprite = carSelectSprite[1];
            carSelectButtonText.text = "Car Select";
        }
        else if(carKilit[carSelectNo] == 0)
        {
            carParaGameObject.SetActive(true);
            // Shows the price of the locked car above the buy button.
            carParaText.text = "" + carPara[carSelectNo];
            carSelectButtonImage.sprite = carSelectSprite[0];
            carSelectButtonText.text = "Car Buy";
        }
        // Levels use the same unlocked or locked logic, reusing the car button sprites.
        if (bolumKilit[levelNo] == 1)
        {
            levelParaGameObject.SetActive(false);
            levelSelectbuttonImage.sprite = carSelectSprite[1];
            levelSelectButtonText.text = "Play!";
        }
        else if (bolumKilit[levelNo] == 0)
        {
            levelParaGameObject.SetActive(true);
            levelParaText.text = "" + bolumPara[levelNo];
            levelSelectbuttonImage.sprite = carSelectSprite[0];
            levelSelectButtonText.text = "Level Buy";
        }
    }
    void LevelMenuOzellik()
    {
        levelImage.sprite = bolumResimleri[levelNo];
        // The record for levelNo is stored one slot higher, so levelNo 0 reads bestScore[1].
        bestScoreText.text = "" + (int)bestScore[levelNo + 1];
        // The time shows as minutes:seconds:000, with the last part always "000". For 125.7
        // seconds the check sees 5.7 < 10 and pads, and (int)125 gives 125/60 = 2 and 125 % 60 =
        // 5, producing "2:05:000".
        if (bestTime[levelNo + 1] % 60 < 10)
        {
            bestTimeText.text = "" + (Mathf.Floor(((int)bestTime[levelNo + 1] / 60))) +":0" +  ((int)bestTime[levelNo + 1] % 60)+":000";
        }
        else
        {
            bestTimeText.text = "" + (Mathf.Floor(((int)bestTime[levelNo + 1] / 60))) + ":" + ((int)bestTime[levelNo + 1] % 60) + ":000";
        }
        // Level 14 is the last and hides the right arrow, while level 0 hides the left. Any level
        // in between shows both.
        if (levelNo == 14)
        {
            oklar1[1].SetActive(false);
        }
        else if (levelNo == 0)
        {
            oklar1[0].SetActive(false);
        }
        else
        {
            oklar1[0].SetActive(true);
            oklar1[1].SetActive(true);
        }  
    }
    /// <summary>
    /// Toggles the settings panel, always closes customize, and updates the control icon to match
    /// the saved control mode.
    /// </summary>
    public void SettingButton()
    {
        if (settingMenu.activeSelf)
        {
            settingMenu.SetActive(false);
        }
        else
        {
            settingMenu.SetActive(true);
        }
        costimizeMenu.SetActive(false);
        if (oynamaSekli == 1)
        {
            gameController.sprite = controlResimleri[1];
        }
        else if (oynamaSekli == 0)
        {
            gameController.sprite = controlResimleri[0];
        }
    }
    public void SiralamaButton()
    {
        if (siralamaMenu.activeSelf)
        {
            siralamaMenu.SetActive(false);
        }
        else
        {
            // The leaderboard panel opens only when online. Otherwise a message appears, and
            // BaglantiYokKapa clears it after 3 seconds.
            if (baglantiDurumu)
            {
                siralamaMenu.SetActive(true);
            }
            else
            {
                baglantiYokText.text = "No Connection.";
                Invoke("BaglantiYokKapa", 3);
            }
            
        }
    }
    void BaglantiYokKapa()
    {
        baglantiYokText.text = "";
    }
    public void LevelSelectBack()
    {
        carSelect.SetActive(true);
        levelSelect.SetActive(false);
    }
    /// <summary>
    /// Each opening lowers the offer by 1000: 8500, 7500, and so on to 1500, then 500. After that
    /// 500 is not above 1000, so it becomes 900, and 900 then repeats.
    /// </summary>
    public void ParaSatinAl()
    {
        if (paraIzle> 1000)
        {
            paraIzle -= 1000;
        }
        else
        {
            paraIzle = 900;
        }
        paraSatinAlText.text = "WATCH A VIDEO TO EARN " + paraIzle + " COINS!";
        paraSatinAlMenu.SetActive(true);
    }
    public void ParaSatinAlBack()
    {
        paraSatinAlMenu.SetActive(false);
    }
    /// <summary>
    /// Coins are added and saved right after the "bonues" video is shown. If that placement isn't
    /// ready, the panel just closes with no reward.
    /// </summary>
    public void WatchVideo()
    {
        if (Advertisement.isReady("bonues"))
        {
            Advertisement.Show("bonues");
            toplamPara += paraIzle;
            Debug.Log(paraIzle);
            ObscuredPrefs.SetFloat("ToplamPara", toplamPara);
        }
        paraSatinAlMenu.SetActive(false);
    }
    public void CostumizeButton()
    {
        // The panel is activated before the lookup because GameObject.Find only returns active
        // objects. The scene needs buttons "BTC0" to "BTC7", and colors needs at least 8 entries.
        if (!costimizeMenu.activeSelf)
        {
            costimizeMenu.SetActive(true);
            for (int i = 0; i < arabaColorButtonColor.Length; i++)
            {
                arabaColorButtonColor[i] = GameObject.Find("BTC" + i);
                arabaColorButtonColor[i].GetComponent<Image>().color = colors[i];
            }
        }
        else
        {
            costimizeMenu.SetActive(false);
        }
            
    }
    public void RateUs()
    {
        Application.OpenURL("market://details?id=com.examplestudio.driftgame");
    }

    /// <summary>
    /// An unlocked car moves on to level selection. A locked car is bought only if the balance is
    /// strictly greater than the price, so an equal balance opens the coin panel instead. After a
    /// purchase, the new total and the flag "Car"+index are saved.
    /// </summary>
    public void CarSelect()
    {
        if (carKilit[carSelectNo] == 1)
        {
            carSelect.SetActive(false);
            levelSelect.SetActive(true);
            costimizeMenu.SetActive(false);
        }
        else if (carKilit[carSelectNo] == 0)
        {
            if (toplamPara > carPara[carSelectNo])
            {
                toplamPara -= carPara[carSelectNo];
                carKilit[carSelectNo] = 1;
                ObscuredPrefs.SetFloat("ToplamPara", toplamPara);
                ObscuredPrefs.SetInt("Car" + carSelectNo, carKilit[carSelectNo]);
            }
            else
            {
                paraSatinAlMenu.SetActive(true);
            }
        }
    }
    /// <summary>
    /// An unlocked level shows the loading panel and loads 2 seconds later. A locked level is
    /// bought under the same strictly-greater rule, saving "Level"+index.
    /// </summary>
    public void LevelSelect()
    {

        if (bolumKilit[levelNo] == 1)
        {
            loadingMenu.SetActive(true);
            Invoke("BolumAtlaCalis", 2);
            levelSelect.SetActive(false);
        }
        else if (bolumKilit[levelNo] == 0)
        {
            if (toplamPara > bolumPara[levelNo])
            {
                toplamPara -= bolumPara[levelNo];
                bolumKilit[levelNo] = 1;
                ObscuredPrefs.SetFloat("ToplamPara", toplamPara);
                ObscuredPrefs.SetInt("Level" + levelNo, bolumKilit[levelNo]);
            }
            else
            {
                paraSatinAlMenu.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Loads the scene at build index levelNo + 1 in the background and hands the operation to the
    /// progress coroutine.
    /// </summary>
    void BolumAtlaCalis()
    {
        AsyncOperation async = Application.LoadLevelAsync(levelNo + 1);        
        StartCoroutine(loadLevelAsync(async));
    }
    /// <summary>
    /// Copies the load progress into the loading bar once per frame until the operation reports
    /// done.
    /// </summary>
    IEnumerator loadLevelAsync(AsyncOperation async)
    {
        while (!async.isDone)
        {
            loadingImage.fillAmount = async.progress;
            yield return null;
        }
    }
    /// <summary>
    /// Sag moves whichever picker is visible, the car picker first. Neither Sag nor Sol clamps the
    /// index, and the ends are handled only by CarShow and LevelMenuOzellik hiding the arrows.
    /// </summary>
    public void Sag()
    {
        if (carSelect.activeSelf)
        {
            carSelectNo++;
        }
        else if (levelSelect.activeSelf)
        {
            levelNo++;
        }        
    }
    public void Sol()
    {
        if (carSelect.activeSelf)
        {
            carSelectNo--;
        }
        else if (levelSelect.activeSelf)
        {
            levelNo--;
        }
        
    }
    public void SettingSave()
    {
        settingMenu.SetActive(false);
    }
    /// <summary>
    /// Switches between exactly 0 and 0.4. The float comparisons hold because only these two
    /// literals are ever assigned. The mode is saved as "Ses" (0 on, 1 off).
    /// </summary>
    public void AudioMusic()
    {
        if (volume == 0)
        {
            volume = 0.4f;
            volumeCheck.enabled = true;
            ses = 0;
        }
        else if(volume == 0.4f)
        {
            volume = 0f;
            volumeCheck.enabled = false;
            ses = 1;
        }
        ObscuredPrefs.SetInt("Ses", ses);
    }
    /// <summary>
    /// Toggles and saves the effects flag under "SesEfect". This method only changes the checkmark
    /// and the saved value.
    /// </summary>
    public void EffectMusic()
    {
        if (sesEfect == 1)
        {
            effectCheck.enabled = true;
            sesEfect = 0;
        }
        else if (sesEfect == 0)
        {
            effectCheck.enabled = false;
            sesEfect = 1;
        }
        ObscuredPrefs.SetInt("SesEfect", sesEfect);
    }
    /// <summary>
    /// Switches the control mode between 0 and 1, shows the matching icon, and saves it under
    /// "Oynama".
    /// </summary>
    public void ControlButton()
    {
        if (oynamaSekli == 1)
        {
            gameController.sprite = controlResimleri[0];
            oynamaSekli = 0;
        } 
        else if(oynamaSekli == 0)
        {
            gameController.sprite = controlResimleri[1];
            oynamaSekli = 1;
        } 
        ObscuredPrefs.SetInt("Oynama", oynamaSekli);
        
    }
    /// <summary>
    /// Changes the color of the selected car's material asset, so every renderer sharing that
    /// material changes. colorNumber indexes colors.
    /// </summary>
    public void ArabaColorButton(int colorNumber)
    {
        arabaColor[carSelectNo].color = colors[colorNumber];
    }
    public void SiralamaBack()
    {
        siralamaMenu.SetActive(false);
    }
    /// <summary>
    /// The string argument is passed on as the leaderboard ID. The call does nothing while offline.
    /// </summary>
    public void SiralamaButonlari(string level)
    {
        if (baglantiDurumu)
        {
            GooglePlayManager.instance.ShowLeaderBoardById(level);
        }
    }
    public void DilButton()
    {
    }
}
