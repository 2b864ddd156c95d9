/*
 * Draws the in-race interface with Unity's immediate-mode GUI, switching between HUD, pause menu,
 * game-over screen and loading text according to GameState. Update reads touches to set the shared
 * GameControl boost flag, caps the car's speed, and starts the crash coroutine that moves the
 * state to OVER. The pause and game-over panels slide in through LeanTween-driven LTRects, and
 * when a tween finishes OnAnimEnd either freezes time or returns to RUNNING. Game over stores the
 * best score and coin total in PlayerPrefs and posts the score to a remote score service once,
 * through the coroutines at the end.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System;

[System.Serializable]
public class GameGUI : MonoBehaviour
{

    public GUIStyle MainGUI;
    /// <summary>
    /// Screen width and height are cached once in Start; every layout rect is a fraction of these,
    /// so later resolution changes are not picked up.
    /// </summary>
    int w;
    int h;
    /// <summary>
    /// Selects which screen OnGUI draws; it starts as RUNNING so the HUD shows first.
    /// </summary>
    GameStates GameState = GameStates.RUNNING;
    GameObject target;
    string PlayerName = "Player 1";
    bool ShowDialog;
    bool MainDialog;
    bool PauseDialog;
    bool isLoading;
    /// <summary>
    /// Guards SendScore so the game-over screen, which runs on every GUI pass, posts the score only
    /// once; the restart and menu buttons clear it again.
    /// </summary>
    bool isScorePosted;
    string lblString = "Enter Name";
    /// <summary>
    /// Integer part of the car's velocity magnitude, refreshed in Update and used both for the
    /// speedometer needle and for the NormalSpeed cap.
    /// </summary>
    int currentSpeed;
    Texture2D LoadingTex;
    Texture2D DialogBgTex;
    Texture2D PauseDlgTex;
    Texture2D PauseBgTex;
    Texture2D BigFrameTex;
    Texture2D SmallFrameTex;
    Texture2D GameOverBgTex;
    Texture2D CoinsCollectedTex;
    Texture2D OverallTopScoreTex;
    Texture2D LeaderBoardsTex;
    Texture2D PlayerTopScoreTex;
    Texture2D PlayerScoreTex;
    Texture2D NameDlgTex;

    public GUIStyle ResumeBtnStyle;
    public GUIStyle MenuBtnStyle;
    public GUIStyle RestartBtnStyle;
    public GUIStyle GOMenuBtnStyle;
    public GUIStyle GORestartBtnStyle;
    public GUIStyle SubmitBtnStyle;
    public GUIStyle NameTfStyle;
    public GUIStyle LeaderBoardsStyle;
    public GUIStyle PauseBtnStyle;
    public GUIStyle CameraBtnStyle;

    public Texture2D BoostBtnTex;
    Texture2D SpeedMeterNeedle;
    Texture2D SpeedOMeter;
    Texture2D HudBg1;
    Texture2D HudBg2;
    public Rect BoostBtnRect;
    public Rect BarFrameRect;
    public Rect BarInnerRect;
    public Texture2D BoostBtnSelectedTex;
    public Texture2D BoostBarFrameTex;
    public Texture2D BoostBarRedTex;
    public Texture2D BoostBarBrownTex;
    public Texture2D BoostBarGreenTex;

    public GameObject mainCamera;
    public CameraSmoothFollow cameraScript;
    float StartTime;
    /// <summary>
    /// Makes the crash handling in BikeCrashed happen once, even though Update starts that
    /// coroutine on every crashed frame.
    /// </summary>
    bool CrashTimeNoted;

    //Animations
    LTRect DialogsBgRect;
    LTRect PauseDlgRect;
    LTRect GOBigFrameRect;
    LTRect GOSmallFrameRect;
    /// <summary>
    /// One-shot trigger: the pause or game-over screen plays its entry tweens on the first GUI pass
    /// after this is set, then clears it. It is true at start, so the first dialog shown animates
    /// in.
    /// </summary>
    bool StartAnimation = true;
    /// <summary>
    /// Set by the Resume button; the next pause pass plays the exit tweens and clears it.
    /// </summary>
    bool EndAnimation;
    bool ShowAds;


    /// <summary>
    /// Each of these allows one write of the "Intestritial" preference; pauseAd is re-armed by
    /// Resume, gameOverAd is not.
    /// </summary>
    bool gameOverAd = true;
    bool pauseAd = true;

    public int BoostBarCount;
    public float Timer;
    public float DisplayScale;

    // Use this for initialization
    public virtual void Start()
    {
        gameOverAd = true;
        pauseAd = true;
        // Restores normal time, because OnAnimEnd sets timeScale to 0 once a dialog finishes
        // opening and a scene can be loaded from that state.
        Time.timeScale = 1;
        w = Screen.width;
        h = Screen.height;
        // Update reads this object's rigidbody every frame, so the car named by
        // GameControl.PlayerCar must exist when the scene starts.
        target = GameObject.Find(GameControl.PlayerCar);
        isScorePosted = false;
        SpeedMeterNeedle = Resources.Load("Needle") as Texture2D;
        SpeedOMeter = Resources.Load("SpeedMeterBMW") as Texture2D;
        HudBg1 = Resources.Load("HUD1") as Texture2D;
        HudBg2 = Resources.Load("HUD2") as Texture2D;
        PauseBtnStyle.normal.background = Resources.Load("Pause") as Texture2D;
        PauseBtnStyle.hover.background = Resources.Load("Pause") as Texture2D;
        PauseBtnStyle.active.background = Resources.Load("Pause") as Texture2D;
        CameraBtnStyle.normal.background = Resources.Load("Camera") as Texture2D;
        CameraBtnStyle.hover.background = Resources.Load("Camera") as Texture2D;
        CameraBtnStyle.active.background = Resources.Load("Camera") as Texture2D;
        LoadingTex = Resources.Load("LoadingBg") as Texture2D;
        DialogBgTex = Resources.Load("DialogBackground") as Texture2D;
        PauseDlgTex = Resources.Load("PauseDlgBg") as Texture2D;
        PauseBgTex = Resources.Load("PauseBg") as Texture2D;
        BigFrameTex = Resources.Load("BigFrameBg") as Texture2D;
        SmallFrameTex = Resources.Load("SmallFrameBg") as Texture2D;
        GameOverBgTex = Resources.Load("GameOverBg") as Texture2D;
        CoinsCollectedTex = Resources.Load("CoinsCollected") as Texture2D;
        OverallTopScoreTex = Resources.Load("OverallTopScore") as Texture2D;
        PlayerTopScoreTex = Resources.Load("PlayerTopScore") as Texture2D;
        PlayerScoreTex = Resources.Load("PlayerScore") as Texture2D;
        NameDlgTex = Resources.Load("PopupNameBg") as Texture2D;
        NameTfStyle.normal.background = Resources.Load("TextBg") as Texture2D;


        // The boost button is anchored 80% across and 65% down, as a square with side 0.2 of the
        // width; on 1280x720 that is x 1024, y 468, 256x256. Update hit-tests touches against this
        // rect.
        BoostBtnRect = new Rect(.8f * w, .65f * h, .2f * w, .2f * w);
        BarFrameRect = new Rect(0.8f * w, .65f * h, .1f * w, .4f * w);
        BarInnerRect = new Rect(0.8f * w, .65f * h, .2f * w, .2f * w);
        BoostBtnTex = Resources.Load("Boost") as Texture2D;
        BoostBtnSelectedTex = Resources.Load("BoostSelected") as Texture2D;
        BoostBarFrameTex = Resources.Load("BarFrame") as Texture2D;
        BoostBarRedTex = Resources.Load("BarRed") as Texture2D;
        BoostBarBrownTex = Resources.Load("BarBrown") as Texture2D;
        BoostBarGreenTex = Resources.Load("BarGreen") as Texture2D;

        mainCamera = GameObject.Find("Camera");
        // The camera button in ShowHUD toggles height and distance on this script.
        cameraScript = (CameraSmoothFollow)mainCamera.transform.GetComponent("CameraSmoothFollow");

        // DialogsBgRect covers the whole screen; the pause panel and small frame start at x = w,
        // just past the right edge, and the big frame at y = -h, above the top, so the dialogs can
        // tween them into view.
        DialogsBgRect = new LTRect(0, 0, w, h);
        PauseDlgRect = new LTRect(w, 0, 0.98f * h, h);
        GOBigFrameRect = new LTRect(0.1f * h, -h, 0.99f * h, h);
        GOSmallFrameRect = new LTRect(w, 0.2f * h, 0.67f * h, 0.6f * h);
        ShowAds = false;
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // While the flag stays set, a new BikeCrashed coroutine starts each frame; the guard
        // inside it limits the state change to the first one.
        if (GameControl.GetInstance().isCrashed)
            StartCoroutine(BikeCrashed());

        currentSpeed = (int)target.rigidbody.velocity.magnitude;
        Vector2 tP;
        //********** Ingame touch control **********
        foreach (Touch t in Input.touches)
        {
            // A touch still in progress inside the boost rect turns boost on; a touch elsewhere
            // leaves the flag as it is.
            if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
            {
                // Touch positions have their origin at the bottom-left while GUI rects use the
                // top-left, so y is flipped before the Contains test; a touch at y 100 on a
                // 720-high screen becomes 620.
                tP = new Vector2(t.position.x, Screen.height - t.position.y);
                if (BoostBtnRect.Contains(tP))
                {
                    GameControl.isBoosted = true;
                }
            }
            else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
            {
                // Any touch that ends or is cancelled turns boost off, wherever it was, so lifting
                // a second finger elsewhere also stops boosting.
                GameControl.isBoosted = false;
            }
        }

        // While boosted, Speed is set to TopSpeed every frame; otherwise, once the rounded-down
        // speed exceeds NormalSpeed, Speed is lowered and velocity is replaced by a pure forward z
        // vector of NormalSpeed, discarding sideways and vertical motion.
        if (GameControl.isBoosted)
            GameControl.GetInstance().Speed = GameControl.GetInstance().TopSpeed;
        else if (currentSpeed > GameControl.GetInstance().NormalSpeed)
        {
            GameControl.GetInstance().Speed = GameControl.GetInstance().NormalSpeed;
            target.rigidbody.velocity = new Vector3(0, 0, GameControl.GetInstance().NormalSpeed);
        }

    }

    public virtual IEnumerator BikeCrashed()
    {
        // The first call switches to the game-over screen with its entry animation and records the
        // crash time.
        if (!CrashTimeNoted)
        {
            StartAnimation = true;
            GameState = GameStates.OVER;
            StartTime = Time.time;
            CrashTimeNoted = true;
        }

        yield return new WaitForSeconds(1);
        // Every started coroutine pauses audio one second after it begins.
        AudioListener.pause = true;
    }

    public virtual void OnGUI()
    {
        // Forces full opacity at the start of each GUI pass so a tinted colour from elsewhere does
        // not carry into this frame's drawing.
        Color clr = GUI.color; clr.a = 1f; GUI.color = clr;
        switch (GameState)
        {
            case GameStates.RUNNING:
                ShowHUD();
                break;

            case GameStates.PAUSED:
                ShowPauseDialog();
                break;

            case GameStates.OVER:
                ShowGameOverDialog();
                break;

            case GameStates.LOADING:
                ShowLoading();
                break;

            default:
                break;
        }

    }

    public virtual void ShowGameOverDialog()
    {
        // Entry tweens: the background fades from 0 to 1 over 0.3 s, the big frame slides down
        // from above to y 0, and the small frame slides in from the right to x 0.74h, both over 1
        // s; when the small frame arrives, OnAnimEnd(PAUSED) sets timeScale to 0.
        if (StartAnimation)
        {
            StartAnimation = false;
            LeanTween.alpha(DialogsBgRect, 0, 0);
            LeanTween.alpha(DialogsBgRect, 1f, 0.3f).setDelay(0);
            LeanTween.move(GOBigFrameRect, new Vector2(GOBigFrameRect.rect.x, 0), 1f).setEase(LeanTweenType.easeOutQuad);
            LeanTween.move(GOSmallFrameRect, new Vector2(0.74f * h, GOSmallFrameRect.rect.y), 1f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() => OnAnimEnd(GameStates.PAUSED)).setOnCompleteParam(GameStates.PAUSED);
        }

        // Runs on every GUI pass. With 500 stored and 620 scored, 620 is saved and shown as best;
        // with 800 stored, nothing is saved and 800 is shown.
        int currScore = GameControl.score;
        int bestScore = 0;
        // Check BestScore
        if (PlayerPrefs.HasKey(GameControl.BEST_SCORE_KEY))
        {
            bestScore = PlayerPrefs.GetInt(GameControl.BEST_SCORE_KEY);
        }
        if (bestScore < currScore)
        {
            PlayerPrefs.SetInt(GameControl.BEST_SCORE_KEY, currScore);
            PlayerPrefs.Save();
        }

        // Posts once per game over, using the name held in PlayerName.
        if (CheckInternet() && !isScorePosted)
        {
            isScorePosted = true;
            StartCoroutine(SendScore(PlayerName));
        }

        string currCoins = "" + GameControl.coins;
        string currScoreS = "" + currScore;
        string bestScoreS = "" + ((bestScore > currScore) ? bestScore : currScore);

        GUI.DrawTexture(DialogsBgRect.rect, GameOverBgTex);
        GUI.BeginGroup(GOBigFrameRect.rect);
        int dialogWidthBig = (int)GOBigFrameRect.rect.width;
        int dialogHeightBig = (int)GOBigFrameRect.rect.height;
        // BG
        GUI.DrawTexture(new Rect(0, 0, dialogWidthBig, dialogHeightBig), BigFrameTex);
        GUI.DrawTexture(new Rect(0.24f * dialogWidthBig, 0.3f * dialogHeightBig, 0.4f * dialogWidthBig, 0.1f * dialogHeightBig), CoinsCollectedTex);

        MainGUI.fontSize = GameControl.GetFontSize(25);
        MainGUI.alignment = TextAnchor.MiddleCenter;
        GUI.Label(new Rect(0.3f * dialogWidthBig, .4f * dialogHeightBig, .35f * dialogWidthBig, .1f * dialogHeightBig), currCoins, MainGUI);

        // RESTART Button
        if (GUI.Button(new Rect(0.3f * dialogWidthBig, .6f * dialogHeightBig, .4f * dialogWidthBig, .1f * dialogHeightBig), string.Empty, GORestartBtnStyle))
        {
            Time.timeScale = 1;
            GameState = GameStates.LOADING;
            SaveCoins();
            GameControl.GetInstance().ResetGameData();
            isScorePosted = false;
            Application.LoadLevel(3);
        }

        // MENU Button
        if (GUI.Button(new Rect(0.42f * dialogWidthBig, .77f * dialogHeightBig, .4f * dialogWidthBig, .1f * dialogHeightBig), string.Empty, GOMenuBtnStyle))
        {
            // Menu also resets the "Banner" preference to 0, unpauses audio only when VolumeOn is
            // set, and loads scene index 1.
            if (!ShowAds)
                ShowAds = true;
            PlayerPrefs.SetInt("Banner", 0);
            GameState = GameStates.LOADING;
            SaveCoins();
            GameControl.GetInstance().ResetGameData();
            isScorePosted = false;
            Time.timeScale = 1;
            if (GameControl.GetInstance().VolumeOn)
                AudioListener.pause = false;
            Application.LoadLevel(1);
        }

        GUI.EndGroup();

        if (gameOverAd == true)
        {

            PlayerPrefs.SetInt("Intestritial", 1);
            gameOverAd = false;
        }

        //SCORE
        GUI.BeginGroup(GOSmallFrameRect.rect);
        int dialogWidthSmall = (int)GOSmallFrameRect.rect.width;
        int dialogHeightSmall = (int)GOSmallFrameRect.rect.height;
        // BG
        GUI.DrawTexture(new Rect(0, 0, dialogWidthSmall, dialogHeightSmall), SmallFrameTex);
        // LABELS
        GUI.DrawTexture(new Rect(0.34f * dialogWidthSmall, .25f * dialogHeightSmall, 0.45f * dialogWidthSmall, .13f * dialogHeightSmall), PlayerScoreTex);
        GUI.DrawTexture(new Rect(0.4f * dialogWidthSmall, .55f * dialogHeightSmall, 0.5f * dialogWidthSmall, .2f * dialogHeightSmall), PlayerTopScoreTex);

        // POINTS
        GUI.Label(new Rect(0.22f * dialogWidthBig, .22f * dialogHeightBig, .35f * dialogWidthBig, .1f * dialogHeightBig), currScoreS, MainGUI);
        GUI.Label(new Rect(0.28f * dialogWidthBig, .44f * dialogHeightBig, .35f * dialogWidthBig, .1f * dialogHeightBig), bestScoreS, MainGUI);
        GUI.EndGroup();
    }

    public virtual void ShowPauseDialog()
    {
        // Pause entry: the background becomes fully opaque at once and the panel slides in 0.2 s
        // from x = w to w - 0.98h, so its right edge meets the screen's; on 1280x720 the panel is
        // 705.6 wide and stops at x 574.4. On arrival OnAnimEnd(PAUSED) freezes time.
        if (StartAnimation)
        {
            StartAnimation = false;
            LeanTween.alpha(DialogsBgRect, 1f, 0);
            LeanTween.move(PauseDlgRect, new Vector2(w - 0.98f * h, PauseDlgRect.rect.y), 0.2f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() => OnAnimEnd(GameStates.PAUSED)).setOnCompleteParam(GameStates.PAUSED);
        }
        GUI.DrawTexture(DialogsBgRect.rect, PauseBgTex);
        GUI.BeginGroup(PauseDlgRect.rect);
        int dialogWidth = (int)PauseDlgRect.rect.width;
        int dialogHeight = (int)PauseDlgRect.rect.height;
        // BG
        GUI.DrawTexture(new Rect(0, 0, dialogWidth, dialogHeight), PauseDlgTex);

        // Resume Button
        if (GUI.Button(new Rect(.2f * dialogWidth, .30f * dialogHeight, .464f * dialogWidth, .1f * dialogWidth), string.Empty, ResumeBtnStyle))
        {
            pauseAd = true;
            Time.timeScale = 1;
            EndAnimation = true;
            if (GameControl.GetInstance().VolumeOn)
                AudioListener.pause = false;
        }

        // Menu Button
        if (GUI.Button(new Rect(.26f * dialogWidth, .43f * dialogHeight, .464f * dialogWidth, .1f * dialogWidth), string.Empty, MenuBtnStyle))
        {
            if (!ShowAds)
                ShowAds = true;
            Application.LoadLevel(1);
            GameState = GameStates.LOADING;
            GameControl.GetInstance().ResetGameData();
            if (GameControl.GetInstance().VolumeOn)
                AudioListener.pause = false;
        }

        // Restart Button
        if (GUI.Button(new Rect(.32f * dialogWidth, .56f * dialogHeight, .464f * dialogWidth, .1f * dialogWidth), string.Empty, RestartBtnStyle))
        {
            Time.timeScale = 1;
            GameState = GameStates.LOADING;
            GameControl.GetInstance().ResetGameData();
            Application.LoadLevel(3);
        }

        GUI.EndGroup();
        // Exit: the background fades over 0.15 s while the panel jumps back to x = w with zero
        // duration; its completion callback sets the state to RUNNING, so the HUD returns.
        if (EndAnimation)
        {
            EndAnimation = false;
            LeanTween.alpha(DialogsBgRect, 0, 0.15f);
            LeanTween.move(PauseDlgRect, new Vector2(w, PauseDlgRect.rect.y), 0).setEase(LeanTweenType.easeOutQuad).setOnComplete(() => OnAnimEnd(GameStates.RUNNING)).setOnCompleteParam(GameStates.RUNNING);
        }
    }
    /// <summary>
    /// For RUNNING the state is applied; for PAUSED only timeScale becomes 0 and the state is kept,
    /// which is why the game-over screen stays OVER; other values do nothing.
    /// </summary>
    public virtual void OnAnimEnd(GameStates state)
    {
        switch (state)
        {
            case GameStates.RUNNING: GameState = state; break;
            case GameStates.PAUSED: Time.timeScale = 0; break;
            default: break;
        }
    }

    public virtual void ShowLoading()
    {
        GUI.DrawTexture(new Rect(0, 0, w, h), LoadingTex);
        MainGUI.fontSize = GameControl.GetFontSize(10);
        MainGUI.normal.textColor = Color.white;
        MainGUI.alignment = TextAnchor.MiddleCenter;
        // The label is half the screen wide and centred; on 1280x720 the rect is x 320, y 296,
        // 640x128.
        GUI.Label(new Rect(0.5f * w - 0.5f * w * 0.5f, 0.5f * h - 0.1f * w * 0.5f, 0.5f * w, 0.1f * w), "Loading...", MainGUI);
    }

    public virtual void SaveCoins()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so the first save stores only this run's
        // coins; with 120 stored and 30 collected the new total is 150.
        int totalCoins = GameControl.coins + PlayerPrefs.GetInt(GameControl.COINS_KEY);
        PlayerPrefs.SetInt(GameControl.COINS_KEY, totalCoins);
        PlayerPrefs.Save();
    }

    public virtual void ShowHUD()
    {

        // Read once so the boost button texture below matches the flag for this whole pass.
        bool isBoosting = GameControl.isBoosted;
        MainGUI.fontSize = GameControl.GetFontSize(25);
        MainGUI.fontStyle = FontStyle.Italic;
        MainGUI.alignment = TextAnchor.MiddleCenter;

        // score bg
        GUI.DrawTexture(new Rect(0, 0, 0.29f * w, 0.08f * w), HudBg1);

        // score
        GUI.Label(new Rect(.04f * w, .015f * h, .19f * w, .1f * h), "" + GameControl.score, MainGUI);

        // coin bg
        GUI.DrawTexture(new Rect(w - 0.29f * w, 0, 0.29f * w, 0.08f * w), HudBg2);

        // coins
        GUI.Label(new Rect(.81f * w, .015f * h, .16f * w, .1f * h), "" + GameControl.coins, MainGUI);

        // Pause Button
        if (GUI.Button(new Rect(w - 0.08f * w, .16f * h, .075f * w, .075f * w), string.Empty, PauseBtnStyle))
        {
            // Pausing mutes audio, sets StartAnimation so ShowPauseDialog tweens the panel in on
            // the next pass, and may set the "Intestritial" preference once until Resume.
            AudioListener.pause = true;
            StartAnimation = true;
            GameState = GameStates.PAUSED;
            LeanTween.alpha(DialogsBgRect, 0, 0.15f);
            if (pauseAd == true)
            {
                PlayerPrefs.SetInt("Intestritial", 1);
                pauseAd = false;
            }
        }

        //Camera Button
        if (GUI.Button(new Rect(0 * w, .16f * h, .08f * w, .07f * w), string.Empty, CameraBtnStyle))
        {
            // Toggles between two presets: a height of 12 while not crashed switches to 50/15;
            // anything else, including any press after a crash, returns to 12/20.
            if (cameraScript.height == 12 && !GameControl.GetInstance().isCrashed)
            {
                cameraScript.height = 50;
                cameraScript.distance = 15;
            }
            else
            {
                cameraScript.height = 12;
                cameraScript.distance = 20;
            }
        }

        // Boost Button
        if (isBoosting == true)
            GUI.DrawTexture(BoostBtnRect, BoostBtnSelectedTex);
        else
            GUI.DrawTexture(BoostBtnRect, BoostBtnTex);

        // The speedometer is a square group of side 0.32h near the lower-left; the needle is
        // centred horizontally and spans 0.12 to 0.52 of the group height, so its base sits just
        // below the dial centre it pivots on.
        Rect rect = new Rect(0.03f * w, 0.65f * h, 0.32f * h, 0.32f * h);
        GUI.BeginGroup(rect);
        float width = rect.width;
        float height = rect.height;
        Rect SOMRect = new Rect(0, 0, height, height);
        GUI.DrawTexture(SOMRect, SpeedOMeter);
        Rect needleRect = new Rect(0.5f * width - 0.06f * height * 0.5f, 0.5f * height - 0.38f * height, 0.06f * height, 0.4f * height);

        Vector2 pivotPoint = new Vector2(0.5f * height, 0.5f * height);
        // Needle angle is speed * 0.78 - 140 degrees about the dial centre: speed 0 gives -140,
        // 100 gives -62, 180 gives about 0.4.
        GUIUtility.RotateAroundPivot(currentSpeed * 0.78f - 140, pivotPoint);
        Matrix4x4 mat = GUI.matrix;

        GUI.DrawTexture(needleRect, SpeedMeterNeedle);
        GUI.matrix = mat;
        GUI.EndGroup();

    }
    /// <summary>
    /// Posts the name and current score; an "error" element with exactly the username-taken text
    /// sets ShowDialog and rewrites lblString, other error texts are ignored, and no error element
    /// stores PlayerName and the exists flag and sets MainDialog.
    /// </summary>
    public virtual IEnumerator CreatePlayer(string PName)
    {
        string url = "https://api.scoreoid.com/v1/createPlayer";
        WWWForm form = new WWWForm();
        form.AddField("api_key", "YOUR_API_KEY");
        form.AddField("game_id", "YOUR_GAME_ID");
        form.AddField("response", "xml");
        form.AddField("username", PName);
        form.AddField("score", GameControl.score);
        form.AddField("unique_id", "2");

        WWW www = new WWW(url, form);
        yield return www;
        if (www.error == null)
        {
            XmlDocument xml = new XmlDocument();
            // A null resolver keeps the parser from loading external resources referenced in the
            // response.
            xml.XmlResolver = null;
            xml.LoadXml(www.text);
            XmlNodeList NodesLst = xml.GetElementsByTagName("error");
            if (NodesLst.Count > 0)
            {
                string Error = NodesLst[0].InnerText;
                if (Error.Equals("A player with that username already exists"))
                {
                    ShowDialog = true;
                    lblString = PName + " already exists enter another name.";
                }
            }
            else
            {
                Debug.Log("Request Completed!: " + www.text);
                PlayerPrefs.SetString(GameControl.PLAYER_NAME_KEY, PlayerName);
                PlayerPrefs.SetInt(GameControl.PLAYER_EXISTS_KEY, 1);
                PlayerPrefs.Save();
                MainDialog = true;
            }
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
        }
    }
    /// <summary>
    /// Posts the given name with GameControl.score and only logs the outcome.
    /// </summary>
    public virtual IEnumerator SendScore(string PName)
    {
        Debug.Log("Sending Score");
        string url = "https://api.scoreoid.com/v1/createScore";
        WWWForm form = new WWWForm();
        form.AddField("api_key", "YOUR_API_KEY");
        form.AddField("game_id", "YOUR_GAME_ID");
        form.AddField("response", "xml");
        form.AddField("username", PName);
        form.AddField("score", GameControl.score);
        WWW www = new WWW(url, form);
        yield return www;
        if (www.error == null)
        {
            Debug.Log("request completed!: " + www.text);
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
        }
    }
    /// <summary>
    /// Queries a fixed username and only logs the response.
    /// </summary>
    public virtual IEnumerator GetPlayer()
    {
        string url = "https://api.scoreoid.com/v1/getPlayer";
        WWWForm form = new WWWForm();
        form.AddField("api_key", "YOUR_API_KEY");
        form.AddField("game_id", "YOUR_GAME_ID");
        form.AddField("response", "xml");
        form.AddField("username", "DefaultPlayer");
        WWW www = new WWW(url, form);
        yield return www;
        if (www.error == null)
        {
            Debug.Log("request completed!: " + www.text);
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
        }
    }
    /// <summary>
    /// Asks for the single top entry by score; it stops if no player element is returned, otherwise
    /// stores the first player's username and the first score element's score in PlayerPrefs.
    /// int.Parse throws if that score is not an integer.
    /// </summary>
    public virtual IEnumerator GetBestScore()
    {
        string url = "https://api.scoreoid.com/v1/getBestScores";
        WWWForm form = new WWWForm();
        form.AddField("api_key", "YOUR_API_KEY");
        form.AddField("game_id", "YOUR_GAME_ID");
        form.AddField("response", "xml");
        form.AddField("order_by", "score");
        form.AddField("limit", "1");
        WWW www = new WWW(url, form);
        yield return www;
        if (www.error == null)
        {
            Debug.Log("request completed!: " + www.text);
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(www.text);
            if (xml.GetElementsByTagName("player").Count == 0) yield break;
            string game_player = xml.GetElementsByTagName("player")[0].Attributes.GetNamedItem("username").Value;
            int game_bestscore = int.Parse(xml.GetElementsByTagName("score")[0].Attributes.GetNamedItem("score").Value);
            PlayerPrefs.SetString(GameControl.GAME_BESTSCORED_PLAYER_KEY, game_player);
            PlayerPrefs.SetInt(GameControl.GAME_BESTSCORE_KEY, game_bestscore);
            PlayerPrefs.Save();

        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
        }
    }
    public virtual bool CheckInternet()
    {
        if (Network.player.ipAddress.ToString() != "0.0.0.0") return true;
        else return false;
    }



}
