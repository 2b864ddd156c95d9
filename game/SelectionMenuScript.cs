/*
 * Shows a spinning preview of one of three cars and lets the player cycle through them, read the
 * top speed or unlock price, go back, or start the race. Start loads the saved coin total,
 * textures and arrow skins, then activates only the model named by GameControl.PlayerCar. Prev and
 * Next in OnGUI rewrite GameControl.PlayerCar, swap the active model, re-find SelectedCar for
 * Update to spin, and refresh CarName, CarStatus and isLocked. The Start button is drawn only when
 * the coin total covers the chosen car's price.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SelectionMenuScript : MonoBehaviour
{
	/// <summary>
	/// Cached once in Start; every OnGUI rectangle is a fraction of these, so a resize after Start
	/// is not picked up.
	/// </summary>
	private int w;
	private int h;
	public GameObject FerrariEnzo;
	public GameObject Murcilago;
	public GameObject RoadStream;
	public GUIStyle MainGUI;
	public GUIStyle PrevBtnStyle;
	public GUIStyle NextBtnStyle;
	public GUIStyle BackBtnStyle;
	public GUIStyle StartBtnStyle;
	private Texture CoinsBarTex;
	private Texture LoadingTex;
	private Texture LockedTex;
	private Texture PrevBtnTex;
	private Texture PrevSelectedBtnTex;
	private Texture NextBtnTex;
	private Texture NextSelectedBtnTex;
	private Texture BackBtnTex;
	private Texture BackSelectedBtnTex;
	private Texture StartBtnTex;
	private Texture StartSelectedBtnTex;
	private Texture CarTitleFrame;
	private Texture ButtonsBarTex;
	private string CarName = "FerrariEnzo";
	private string CarStatus = "Top Speed 260 km/h";
	private int CoinsCollected;
	private bool isLocked;
	private bool isLoading;
	/// <summary>
	/// Prices are compared with &gt;= against CoinsCollected; FerrariEnzo has no price and is
	/// always unlocked. With 400 coins Murcilago unlocks, but RoadStream still needs 7600.
	/// </summary>
	private int MurcilagoCoins = 400;
	private int RoadStreamCoins = 7600;
	private Transform SelectedCar;

	public virtual void Start()
	{
		w = Screen.width;
		h = Screen.height;
		// True when the key already holds "false", so the saved coin total is read; otherwise the
		// key is written and the saved coins reset to 0, leaving CoinsCollected at 0.
		bool startedBefore = PlayerPrefs.GetString(GameControl.FIRST_START_KEY) == "false";
		if (startedBefore)
		{
			CoinsCollected = PlayerPrefs.GetInt(GameControl.COINS_KEY, 0);
		}
		else
		{
			PlayerPrefs.SetString(GameControl.FIRST_START_KEY, "false");
			PlayerPrefs.SetInt(GameControl.COINS_KEY, 0);
			PlayerPrefs.Save();
		}
		CarTitleFrame = Resources.Load("BikeBanner") as Texture;
		LockedTex = Resources.Load("Locked") as Texture;
		LoadingTex = Resources.Load("LoadingBg") as Texture;
		CoinsBarTex = Resources.Load("CoinsBar") as Texture;
		ButtonsBarTex = Resources.Load("BtnsBar") as Texture;
		PrevBtnStyle.normal.background = Resources.Load("PrevOff") as Texture2D;
		PrevBtnStyle.hover.background = Resources.Load("PrevOn") as Texture2D;
		PrevBtnStyle.active.background = Resources.Load("PrevOn") as Texture2D;
		NextBtnStyle.normal.background = Resources.Load("NextOff") as Texture2D;
		NextBtnStyle.hover.background = Resources.Load("NextOn") as Texture2D;
		NextBtnStyle.active.background = Resources.Load("NextOn") as Texture2D;
		// GameObject.Find returns only active objects, so the saved car must be active in the
		// scene when Start runs.
		SelectedCar = GameObject.Find(GameControl.PlayerCar).transform;
		if (GameControl.PlayerCar == "FerrariEnzo")
		{
			FerrariEnzo.SetActive(true);
			Murcilago.SetActive(false);
			RoadStream.SetActive(false);
		}
		if (GameControl.PlayerCar == "Murcilago")
		{
			FerrariEnzo.SetActive(false);
			Murcilago.SetActive(true);
			RoadStream.SetActive(false);
			CarName = "Murcilago";
			CarStatus = CoinsCollected >= MurcilagoCoins ? "Top Speed 280 km/h" : RuntimeServices.op_Addition(RuntimeServices.op_Addition("Get ", MurcilagoCoins), " Coins to unlock this Car");
		}
		if (GameControl.PlayerCar == "RoadStream")
		{
			FerrariEnzo.SetActive(false);
			Murcilago.SetActive(false);
			RoadStream.SetActive(true);
			CarName = "RoadStream";
			CarStatus = CoinsCollected >= RoadStreamCoins ? "Top Speed 300 km/h" : RuntimeServices.op_Addition(RuntimeServices.op_Addition("Get ", RoadStreamCoins), " Coins to unlock this Car");
		}
	}

	public virtual void Update()
	{
		// Turns 0.9 degrees per frame about the car's own up axis, so spin speed follows frame
		// rate.
		SelectedCar.Rotate(Vector3.up * 0.9f, Space.Self);
	}

	public virtual void OnGUI()
	{
		// Only this rectangle's size is used; the frame is drawn at the top-left corner. With h =
		// 720 it is 576 by 108 pixels.
		Rect carNameRect = new Rect(0.5f * w - 0.8f * h * 0.5f, 0 * h, 0.8f * h, 0.15f * h);
		int cnw = (int)carNameRect.width;
		int cnh = (int)carNameRect.height;
		GUI.DrawTexture(new Rect(0, 0, cnw, cnh), CarTitleFrame);
		// MainGUI is one shared style, so font size, colour and alignment are set again before
		// every label.
		MainGUI.fontSize = GameControl.GetFontSize(23);
		MainGUI.normal.textColor = Color.yellow;
		MainGUI.alignment = TextAnchor.MiddleLeft;
		GUI.Label(new Rect(0.1f * cnw, 0.03f * cnh, 0.8f * cnw, 0.1f * cnw), CarName, MainGUI);
		MainGUI.fontSize = GameControl.GetFontSize(40);
		MainGUI.normal.textColor = Color.white;
		GUI.Label(new Rect(0.05f * cnw, 0.35f * cnh, 0.9f * cnw, 0.1f * cnw), CarStatus, MainGUI);
		// Prev cycles FerrariEnzo, RoadStream, Murcilago, then back to FerrariEnzo; Next walks the
		// same ring the other way.
		if (GUI.Button(new Rect(0.005f * w, 0.4f * h, 0.1f * w, 0.11f * w), string.Empty, PrevBtnStyle))
		{
			print(CoinsCollected);
			if (GameControl.PlayerCar == "FerrariEnzo")
			{
				FerrariEnzo.SetActive(false);
				// The new model is activated before GameObject.Find, because Find skips inactive
				// objects and the lookup would fail.
				RoadStream.SetActive(true);
				GameControl.PlayerCar = "RoadStream";
				SelectedCar = GameObject.Find(GameControl.PlayerCar).transform;
				CarName = "RoadStream";
				if (CoinsCollected >= RoadStreamCoins)
				{
					isLocked = false;
					CarStatus = "Top Speed 300 km/h";
				}
				else
				{
					isLocked = true;
					// Concatenates the price into the text, giving "Get 7600 Coins to unlock this
					// Car".
					CarStatus = RuntimeServices.op_Addition(RuntimeServices.op_Addition("Get ", RoadStreamCoins), " Coins to unlock this Car");
				}
			}
			else if (GameControl.PlayerCar == "RoadStream")
			{
				RoadStream.SetActive(false);
				Murcilago.SetActive(true);
				GameControl.PlayerCar = "Murcilago";
				SelectedCar = GameObject.Find(GameControl.PlayerCar).transform;
				CarName = "Murcilago";
				if (CoinsCollected >= MurcilagoCoins)
				{
					isLocked = false;
					CarStatus = "Top Speed 280 km/h";
				}
				else
				{
					isLocked = true;
					CarStatus = RuntimeServices.op_Addition(RuntimeServices.op_Addition("Get ", MurcilagoCoins), " Coins to unlock this Car");
				}
			}
			else if (GameControl.PlayerCar == "Murcilago")
			{
				isLocked = false;
				Murcilago.SetActive(false);
				FerrariEnzo.SetActive(true);
				GameControl.PlayerCar = "FerrariEnzo";
				SelectedCar = GameObject.Find(GameControl.PlayerCar).transform;
				CarName = "FerrariEnzo";
				CarStatus = "Top Speed 260 km/h";
			}
		}
		if (GUI.Button(new Rect(w - 0.1f * w - 0.01f * w, 0.4f * h, 0.1f * w, 0.11f * w), string.Empty, NextBtnStyle))
		{
			if (GameControl.PlayerCar == "FerrariEnzo")
			{
				FerrariEnzo.SetActive(false);
				Murcilago.SetActive(true);
				GameControl.PlayerCar = "Murcilago";
				SelectedCar = GameObject.Find(GameControl.PlayerCar).transform;
				CarName = "Murcilago";
				if (CoinsCollected >= MurcilagoCoins)
				{
					isLocked = false;
					CarStatus = "Top Speed 280 km/h";
				}
				else
				{
					isLocked = true;
					CarStatus = RuntimeServices.op_Addition(RuntimeServices.op_Addition("Get ", MurcilagoCoins), " Coins to unlock this Car");
				}
			}
			else if (GameControl.PlayerCar == "Murcilago")
			{
				Murcilago.SetActive(false);
				RoadStream.SetActive(true);
				GameControl.PlayerCar = "RoadStream";
				SelectedCar = GameObject.Find(GameControl.PlayerCar).transform;
				CarName = "RoadStream";
				if (CoinsCollected >= RoadStreamCoins)
				{
					isLocked = false;
					CarStatus = "Top Speed 300 km/h";
				}
				else
				{
					isLocked = true;
					CarStatus = RuntimeServices.op_Addition(RuntimeServices.op_Addition("Get ", RoadStreamCoins), " Coins to unlock this Car");
				}
			}
			else if (GameControl.PlayerCar == "RoadStream")
			{
				isLocked = false;
				RoadStream.SetActive(false);
				FerrariEnzo.SetActive(true);
				GameControl.PlayerCar = "FerrariEnzo";
				SelectedCar = GameObject.Find(GameControl.PlayerCar).transform;
				CarName = "FerrariEnzo";
				CarStatus = "Top Speed 260 km/h";
			}
		}
		// Bottom bar spanning the full width and the lowest tenth of the screen; rectangles inside
		// the group are relative to its top-left corner.
		Rect rect = new Rect(0, h - 0.1f * h, w, 0.1f * h);
		GUI.BeginGroup(rect);
		int bw = (int)rect.width;
		int bh = (int)rect.height;
		GUI.DrawTexture(new Rect(0, 0, bw, bh), ButtonsBarTex);
		if (GUI.Button(new Rect(0, 0.03f * bh, 0.2f * bw, 0.054f * bw), string.Empty, BackBtnStyle))
		{
			Application.LoadLevel(1);
		}
		// Checked every frame: a car the coins don't cover forces isLocked on and hides the Start
		// button.
		if (GameControl.PlayerCar == "Murcilago" && CoinsCollected < MurcilagoCoins || GameControl.PlayerCar == "RoadStream" && CoinsCollected < RoadStreamCoins)
		{
			isLocked = true;
		}
		else
		{
			if (GUI.Button(new Rect(bw - 0.2f * bw, 0.03f * bh, 0.2f * bw, 0.054f * bw), string.Empty, StartBtnStyle))
			{
				isLocked = false;
				// Set before LoadLevel so the loading overlay is drawn at the end of this same
				// OnGUI pass.
				isLoading = true;
				Application.LoadLevel(3);
			}
		}
		// Nested inside the bar group, so its position is measured from the bar; the two EndGroup
		// calls close this inner group first, then the bar.
		Rect coinsRect = new Rect(0.4f * bw, 0 * bh, 0.2f * bw, 0.06f * bw);
		GUI.BeginGroup(coinsRect);
		int cw = (int)coinsRect.width;
		int ch = (int)coinsRect.height;
		GUI.DrawTexture(new Rect(0, 0.1f * ch, 0.65f * ch, 0.9f * ch), CoinsBarTex);
		MainGUI.fontSize = GameControl.GetFontSize(20);
		MainGUI.normal.textColor = Color.yellow;
		MainGUI.alignment = TextAnchor.MiddleLeft;
		GUI.Label(new Rect(0.23f * cw, 0.1f * ch, 0.7f * cw, 0.26f * cw), RuntimeServices.op_Addition(string.Empty, CoinsCollected), MainGUI);
		GUI.EndGroup();
		GUI.EndGroup();
		if (isLocked)
		{
			// Drawn after both groups close, so in screen coordinates: centred, 0.29w wide and
			// 0.4w high.
			GUI.DrawTexture(new Rect(w * 0.5f - 0.29f * w * 0.5f, h * 0.5f - 0.4f * w * 0.5f, 0.29f * w, 0.4f * w), LockedTex);
		}
		if (isLoading)
		{
			ShowLoading();
		}
	}

	public virtual void ShowLoading()
	{
		GUI.DrawTexture(new Rect(0, 0, w, h), LoadingTex);
		MainGUI.fontSize = GameControl.GetFontSize(10);
		MainGUI.normal.textColor = Color.white;
		MainGUI.alignment = TextAnchor.MiddleCenter;
		GUI.Label(new Rect(0.5f * w - 0.5f * w * 0.5f, 0.5f * h - 0.1f * w * 0.5f, 0.5f * w, 0.1f * w), "Loading...", MainGUI);
	}

	public virtual void Main()
	{
	}
}
