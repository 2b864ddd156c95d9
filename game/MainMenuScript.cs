using System;
using UnityEngine;

[Serializable]
public class MainMenuScript : MonoBehaviour
{
    /// <summary>
    /// Screen width and height read once in Start; every layout fraction in Start, ShowAboutWindow
    /// and ShowLoading multiplies these two values.
    /// </summary>
    private int w;
    private int h;
    public GUITexture BackgroundTexture;
    private Texture AboutTex;
    private Texture TitleTex;
    private Texture LoadingTex;
    /// <summary>
    /// Set by the About button and cleared by the Back button; while true, OnGUI draws the about
    /// screen after the menu.
    /// </summary>
    private bool showAbout;
    public GUIStyle MainGUI;
    public GUIStyle AboutMoreAppsStyle;
    public GUIStyle BackButtonStyle;
    public GUIStyle PlayBtnStyle;
    public GUIStyle AboutBtnStyle;
    public GUIStyle RateBtnStyle;
    public GUIStyle MoreAppsStyle;
    public GUIStyle ExitBtnStyle;
    public GUIStyle SoundBtnStyle;
    private bool firstStart;
    /// <summary>
    /// Set when Play is pressed; from then on OnGUI draws the loading screen after the menu.
    /// </summary>
    private bool isLoading;

    /// <summary>
    /// Top-level rectangles built in Start from w and h; only their rect values are read.
    /// </summary>
    private LTRect AboutWindowRect;
    private LTRect LevelButton;
    private LTRect SoundBtnRect;
    private LTRect TitleRect;

    /// <summary>
    /// Rebuilt on every MapMenu call relative to LevelButton, so these are group-local coordinates,
    /// not screen coordinates.
    /// </summary>
    private LTRect PlayBtnRect;
    private LTRect AboutBtnRect;
    private LTRect RateBtnRect;
    private LTRect MoreAppsBtnRect;
    private LTRect ExitBtnRect;

    private Texture SoundOn;
    private Texture SoundOff;

    public bool sound;

    public MainMenuScript()
    {
        firstStart = true;
    }

    /// <summary>
    /// Sizes like LevelButton use 0.5f * w for both sides, so the menu panel stays square; on a
    /// 1280x720 screen it is (76.8, 288, 640, 640).
    /// </summary>
    public virtual void Start()
    {
        this.w = UnityEngine.Screen.width;
        this.h = UnityEngine.Screen.height;
        // The toggle starts on each time the scene starts, and MapMenu pushes this into
        // GameControl every frame.
        this.sound = true;
        this.AboutTex = UnityEngine.Resources.Load("aboutus") as Texture;
        this.TitleTex = UnityEngine.Resources.Load("Title") as Texture;
        this.LoadingTex = UnityEngine.Resources.Load("LoadingBg") as Texture;
        this.SoundOn = UnityEngine.Resources.Load("btnSound") as Texture;
        this.SoundOff = UnityEngine.Resources.Load("btnSoundPressed") as Texture;
        AboutMoreAppsStyle.normal.background = UnityEngine.Resources.Load("moreApps") as Texture2D;
        AboutMoreAppsStyle.hover.background = UnityEngine.Resources.Load("moreAppsPressed") as Texture2D;
        AboutMoreAppsStyle.active.background = UnityEngine.Resources.Load("moreAppsPressed") as Texture2D;
        BackButtonStyle.normal.background = UnityEngine.Resources.Load("BackOff") as Texture2D;
        BackButtonStyle.hover.background = UnityEngine.Resources.Load("BackOn") as Texture2D;
        BackButtonStyle.active.background = UnityEngine.Resources.Load("BackOn") as Texture2D;
        PlayBtnStyle.normal.background = UnityEngine.Resources.Load("btnPlay") as Texture2D;
        PlayBtnStyle.hover.background = UnityEngine.Resources.Load("btnPlayPressed") as Texture2D;
        PlayBtnStyle.active.background = UnityEngine.Resources.Load("btnPlayPressed") as Texture2D;
        AboutBtnStyle.normal.background = UnityEngine.Resources.Load("btnAbout") as Texture2D;
        AboutBtnStyle.hover.background = UnityEngine.Resources.Load("btnAboutPressed") as Texture2D;
        AboutBtnStyle.active.background = UnityEngine.Resources.Load("btnAboutPressed") as Texture2D;
        RateBtnStyle.normal.background = UnityEngine.Resources.Load("btnRate") as Texture2D;
        RateBtnStyle.hover.background = UnityEngine.Resources.Load("btnRatePressed") as Texture2D;
        RateBtnStyle.active.background = UnityEngine.Resources.Load("btnRatePressed") as Texture2D;
        MoreAppsStyle.normal.background = UnityEngine.Resources.Load("btnMoreApps") as Texture2D;
        MoreAppsStyle.hover.background = UnityEngine.Resources.Load("btnMoreAppsPressed") as Texture2D;
        MoreAppsStyle.active.background = UnityEngine.Resources.Load("btnMoreAppsPressed") as Texture2D;
        SoundBtnStyle.normal.background = UnityEngine.Resources.Load("btnSound") as Texture2D;
        ExitBtnStyle.normal.background = UnityEngine.Resources.Load("btnExit") as Texture2D;
        ExitBtnStyle.hover.background = UnityEngine.Resources.Load("btnExitPressed") as Texture2D;
        ExitBtnStyle.active.background = UnityEngine.Resources.Load("btnExitPressed") as Texture2D;
        this.AboutWindowRect = new LTRect(0, 0, w, h);
        this.LevelButton = new LTRect(0.06f * w, 0.4f * h, 0.5f * w, 0.5f * w);
        this.SoundBtnRect = new LTRect(0.9f * w, 0.03f * h, 0.06f * w, 0.05f * w);
        this.TitleRect = new LTRect(0 * w, 0.075f * h, 0.55f * w, 0.206f * h);
        // The y offset h - 0.07f * w with height 0.06f * w leaves a 0.01f * w margin at the
        // bottom; at 1280x720 that is y 630.4, height 76.8.
        this.AboutBtnRect = new LTRect(0.01f * w, h - 0.07f * w, 0.06f * w, 0.06f * w);
    }

    public virtual void OnGUI()
    {
        // Uses the current screen size each frame, unlike the menu rectangles, which keep the size
        // read in Start.
        BackgroundTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
        this.MapMenu();
        // IMGUI paints in call order, so the about and loading screens are drawn over the menu.
        if (this.showAbout) this.ShowAboutWindow();
        if (this.isLoading) this.ShowLoading();
    }

    public virtual void MapMenu()
    {
        UnityEngine.GUI.DrawTexture(TitleRect.rect, TitleTex);
        // GUI.Toggle returns the new state after a click; swapping the normal background then
        // shows the on or off image, and the explicit cast requires the loaded resources to be
        // Texture2D.
        this.sound = UnityEngine.GUI.Toggle(SoundBtnRect.rect, this.sound, string.Empty, SoundBtnStyle);
        if (this.sound)
        {
            this.SoundBtnStyle.normal.background = ((Texture2D)this.SoundOn);
            GameControl.GetInstance().VolumeOn = true;
        }
        else
        {
            this.SoundBtnStyle.normal.background = ((Texture2D)this.SoundOff);
            GameControl.GetInstance().VolumeOn = false;
        }

        // Alpha is forced to 1 so the buttons below are drawn fully opaque whatever alpha
        // GUI.color had before.
        Color guiColor = UnityEngine.GUI.color;
        guiColor.a = 1;
        UnityEngine.GUI.color = guiColor;
        if (UnityEngine.GUI.Button(this.AboutBtnRect.rect, string.Empty, this.AboutBtnStyle)) this.showAbout = true;
        // Inside the group, rects are offset by the panel's origin and clipped to its 640x640 (at
        // 1280x720) bounds.
        UnityEngine.GUI.BeginGroup(this.LevelButton.rect);
        float Level_BtnWidth = this.LevelButton.rect.width;
        float Level_BtnHeight = this.LevelButton.rect.height;
        // Heights use the panel width, not its height, to keep each button's aspect ratio; at
        // width 640 Play becomes (128, 64, 243.2, 245.12).
        this.PlayBtnRect = new LTRect(0.2f * Level_BtnWidth, 0.1f * Level_BtnHeight, 0.38f * Level_BtnWidth, 0.383f * Level_BtnWidth);
        // Rate and More Apps share y and size and sit at 0.045 and 0.545 of the width, flanking
        // Play.
        this.RateBtnRect = new LTRect(0.045f * Level_BtnWidth, 0.19f * Level_BtnHeight, 0.2f * Level_BtnWidth, 0.365f * Level_BtnWidth);
        this.MoreAppsBtnRect = new LTRect(0.545f * Level_BtnWidth, 0.19f * Level_BtnHeight, 0.2f * Level_BtnWidth, 0.365f * Level_BtnWidth);
        this.ExitBtnRect = new LTRect(0.198f * Level_BtnWidth, 0.46f * Level_BtnHeight, 0.4f * Level_BtnWidth, 0.191f * Level_BtnWidth);
        if (UnityEngine.GUI.Button(this.PlayBtnRect.rect, string.Empty, this.PlayBtnStyle))
        {
            // Set before the scene load is requested so the loading overlay is drawn while it
            // proceeds.
            this.isLoading = true;
            // Loads the scene at build index 1.
            Application.LoadLevel(1);
        }

        if (UnityEngine.GUI.Button(this.RateBtnRect.rect, string.Empty, this.RateBtnStyle)) Application.OpenURL("https://play.google.com/store/apps/details?id=com.velvetro.carracing3d");
        if (UnityEngine.GUI.Button(this.MoreAppsBtnRect.rect, string.Empty, this.MoreAppsStyle)) Application.OpenURL("https://play.google.com/store/apps/developer?id=ZalvoNo");
        if (UnityEngine.GUI.Button(this.ExitBtnRect.rect, string.Empty, this.ExitBtnStyle))
        {
            Application.Quit();
        }

        // Must pair with the BeginGroup above or later GUI calls stay offset and clipped.
        UnityEngine.GUI.EndGroup();
    }

    /// <summary>
    /// The group starts at (0, 0), so drawing the texture with the same rect fills the full w by h
    /// area.
    /// </summary>
    public virtual void ShowAboutWindow()
    {
        UnityEngine.GUI.BeginGroup(this.AboutWindowRect.rect);
        UnityEngine.GUI.DrawTexture(this.AboutWindowRect.rect, this.AboutTex);
        if (UnityEngine.GUI.Button(new Rect(0.7f * w, 0.8f * h, 0.25f * w, 0.05f * w), string.Empty, this.AboutMoreAppsStyle)) Application.OpenURL("https://play.google.com/store/apps/developer?id=ZalvoNo");
        // Clearing showAbout hides this screen from the next OnGUI call onward.
        if (UnityEngine.GUI.Button(new Rect(0.05f * w, 0.91f * h, 0.18f * w, 0.06f * w), string.Empty, this.BackButtonStyle)) this.showAbout = false;
        UnityEngine.GUI.EndGroup();
    }

    public virtual void ShowLoading()
    {
        UnityEngine.GUI.DrawTexture(new Rect(0, 0, w, h), this.LoadingTex);
        // Font size comes from GameControl.GetFontSize, so the label scales by that method's rule.
        MainGUI.fontSize = GameControl.GetFontSize(10);
        MainGUI.normal.textColor = Color.white;
        MainGUI.alignment = TextAnchor.MiddleCenter;
        // Label is 0.5f * w wide and 0.1f * w tall, centred by subtracting half of each; at
        // 1280x720 it is (320, 296, 640, 128).
        UnityEngine.GUI.Label(new Rect(0.5f * w - 0.5f * w * 0.5f, 0.5f * h - 0.1f * w * 0.5f, 0.5f * w, 0.1f * w), "Loading...", MainGUI);
    }

    public virtual void Main()
    {
    }
}
