/*
 * Runs the main menu with Unity's immediate-mode GUI. Start resets the screen flags and applies
 * the stored music and sound preferences. Update and the exit button switch to an exit
 * confirmation. OnGUI draws the background, then either the menu or the confirmation, depending on
 * the flags. Play loads scene 2, two buttons open store pages, share passes text to the Android
 * send intent, and the confirmation either quits or goes back to the menu.
 */
using UnityEngine;

public class start_menu : MonoBehaviour
{
	private void Start()
	{
		Time.timeScale = 1f;
		this.isloading = false;
		this.ismenu = true;
		this.isSettings = false;
		this.isLevels = false;
		this.levelcomplete = false;
		this.lockstatus = false;
		this.isExit = false;
		// A stored 0 shows the music object and 1 hides it. GetInt returns 0 for a missing key, so
		// music plays by default, and any other value leaves the object as the scene set it.
		if (PlayerPrefs.GetInt("music") == 0)
		{
			this.musicobject.SetActive(true);
			PlayerPrefs.Save();
		}
		else if (PlayerPrefs.GetInt("music") == 1)
		{
			this.musicobject.SetActive(false);
			PlayerPrefs.Save();
		}
		// Sound follows the same rule through the global listener volume: 0 gives full volume and
		// 1 mutes.
		if (PlayerPrefs.GetInt("sound") == 0)
		{
			AudioListener.volume = 1f;
			PlayerPrefs.Save();
			return;
		}
		if (PlayerPrefs.GetInt("sound") == 1)
		{
			AudioListener.volume = 0f;
			PlayerPrefs.Save();
		}
	}

	private void Update()
	{
		// The Android back key arrives as Escape. It clears every panel flag, so OnGUI shows only
		// the exit confirmation.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			this.ismenu = false;
			this.isSettings = false;
			this.isLevels = false;
			this.lockstatus = false;
			this.isExit = true;
		}
	}

	public void shareText()
	{
		// The class handle reads the ACTION_SEND and EXTRA_TEXT constants. The object is the
		// intent that is sent, carrying body as plain text.
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject androidJavaObject = new AndroidJavaObject("android.content.Intent", new object[0]);
		androidJavaObject.Call<AndroidJavaObject>("setAction", new object[]
		{
			androidJavaClass.GetStatic<string>("ACTION_SEND")
		});
		androidJavaObject.Call<AndroidJavaObject>("setType", new object[]
		{
			"text/plain"
		});
		androidJavaObject.Call<AndroidJavaObject>("putExtra", new object[]
		{
			androidJavaClass.GetStatic<string>("EXTRA_TEXT"),
			this.body
		});
		// The intent starts from the running Unity activity, so sharing works only on an Android
		// device.
		new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call("startActivity", new object[]
		{
			androidJavaObject
		});
	}

	private void OnGUI()
	{
		GUI.skin = this.myskin;
		// The background is drawn first on every GUI pass, so the panels render on top of it.
		GUI.DrawTexture(new Rect(Screen.width * 0f, Screen.height * 0f, Screen.width, Screen.height), this.bg);
		// Loading overrides the menu flag, so after play the loading texture replaces the buttons
		// until the next scene takes over.
		if (this.isloading)
		{
			this.ismenu = false;
			GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), this.loadingtextur);
		}
		if (this.ismenu)
		{
			// Buttons have empty labels, and their images come from custom styles. Rectangles are
			// screen fractions: on a 1280x720 screen this button is at 512, about 338, and
			// measures 320 by about 94 pixels.
			if (GUI.Button(new Rect(Screen.width * 0.4f, Screen.height * 0.47f, Screen.width * 0.25f, Screen.height * 0.13f), string.Empty, this.myskin.customStyles[0]))
			{
				this.isloading = true;
				Application.LoadLevel(2);
			}
			if (GUI.Button(new Rect(Screen.width * 0f, Screen.height * 0.65f, Screen.width * 0.25f, Screen.height * 0.13f), string.Empty, this.myskin.customStyles[1]))
			{
				Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Games+Studio");
			}
			if (GUI.Button(new Rect(Screen.width * 0f, Screen.height * 0.3f, Screen.width * 0.25f, Screen.height * 0.13f), string.Empty, this.myskin.customStyles[2]))
			{
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.racinggame");
			}
			if (GUI.Button(new Rect(Screen.width * 0.75f, Screen.height * 0.3f, Screen.width * 0.25f, Screen.height * 0.13f), string.Empty, this.myskin.customStyles[3]))
			{
				this.shareText();
			}
			if (GUI.Button(new Rect(Screen.width * 0.75f, Screen.height * 0.65f, Screen.width * 0.25f, Screen.height * 0.13f), string.Empty, this.myskin.customStyles[4]))
			{
				this.ismenu = false;
				this.isExit = true;
			}
		}
		else if (this.isExit)
		{
			// The confirmation is in the else branch, so it appears only while the menu flag is
			// off. Style 7 is yes and style 6 is no.
			if (GUI.Button(new Rect(Screen.width * 0.4f, Screen.height * 0.37f, Screen.width * 0.2f, Screen.height * 0.13f), string.Empty, this.myskin.customStyles[7]))
			{
				// Quit does nothing in the editor, so the log is the only sign there.
				Application.Quit();
				Debug.Log("yes button pressed");
			}
			if (GUI.Button(new Rect(Screen.width * 0.4f, Screen.height * 0.6f, Screen.width * 0.2f, Screen.height * 0.13f), string.Empty, this.myskin.customStyles[6]))
			{
				this.isExit = false;
				this.ismenu = true;
			}
		}
	}

	private void Load()
	{
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator();
	}

	public Texture bg;

	public GUISkin myskin;

	public GameObject musicobject;

	public Texture mainMenuTexure;

	public Texture levelsTexuter;

	public Texture settingsTexure;

	public Texture exitTexure;

	public Texture lockedTexture;

	public bool ismenu;

	private bool isSettings;

	private bool isLevels;

	private bool isExit;

	private bool lockstatus;

	private bool levelcomplete;

	public Texture loadingtextur;

	private bool isloading;

	private string body = "Please download and give a 5 star review ,Thanks  https://play.google.com/store/apps/details?id=com.example.racinggame";
}
