using UnityEngine;
 [System.Serializable]
public class GameControl{


// BEGIN GameControl class
// private constructor
private GameControl () // BEGIN GameControl constructor
    {
        this.Speed = 100;
        this.NormalSpeed = 100;
        this.TopSpeed = 350;
        this.VolumeOn = true;
        GameControl.score = 0;
    }
 static GameControl instance;

 public static string FIRST_START_KEY = "first_start";

 public static string PLAYER_EXISTS_KEY = "player_exists";

 public static string PLAYER_NAME_KEY = "player_name";

 public static string BEST_SCORE_KEY = "best_score";

 public static string COINS_KEY = "coins_collected";

 public static string GAME_BESTSCORED_PLAYER_KEY = "game_bestscored_player";

 public static string GAME_BESTSCORE_KEY = "game_bestscore";

 public static string ActiveTrack = "Track2_1";

 public static  int viewDistance = 600;

 public static  int destroyAfterDistance = 100;

 public static float distanceToCover = 40.0f;

 public static string PlayerCar = "FerrariEnzo";

 public static float TruckPosRight = -43.2185f;

 public static float TruckPosLeft = -72.46499f;

 public static float TruckPosCenter = -58.78091f;

 public static float CarPosRight = -43.46674f;

 public static float CarPosLeft = -73.88641f;

 public static float CarPosCenter = -58.72127f;

 public static bool isBoosted;

 public static bool NosCollected;

 public static float TruckPosY;

 public static float CarPosY;

public int Speed = 100;public int NormalSpeed = 100;public int TopSpeed = 350;public static int score = 0;public static int coins;public bool isCrashed;public bool VolumeOn = true; 
// construct a single GameControl object
	public static GameControl GetInstance () // BEGIN GetInstance
	{
		if (GameControl.instance == null)
			{
				GameControl.instance = new GameControl();
			} // END if
		
		return GameControl.instance;
	} // END GetInstance
	
	// set the name of the player's car	
	public virtual void SetPlayer (string player) // BEGIN SetPlayer
	{
		GameControl.PlayerCar = player;
	}  // END SetPlayer
	
	// add coins when player collects them
	public virtual void AddCoins () // BEGIN AddCoins
	{
		GameControl.coins += 10;
	} // END AddCoins
	
	// add to the player's score
	public virtual void AddScore (int scoreToAdd) // BEGIN AddScore
	{
		GameControl.score += scoreToAdd;
	} // END AddScore
	
	// return the score of the player
	public virtual int GetScore () // BEGIN GetScore
	{
		return GameControl.score;
	} //END GetScore
	
	// speed limits of the player's car
	public virtual void SetSpeedLimits (int normalSpeed, int topSpeed) // BEGIN SetSpeedLimits
	{
		this.Speed = normalSpeed;
		this.NormalSpeed = normalSpeed;
		this.TopSpeed = topSpeed;
	} // END SetSpeedLimits
	
	// reset score, coins and track
	public virtual void ResetGameData () // BEGIN ResetGameData
	{
		GameControl.score = 0;
		GameControl.coins = 0;
		ActiveTrack = "Track2_1";
	} // END ResetGameData
	
	public static int GetFontSize (int Ratio) // BEGIN GetFontSize
	{
		return Mathf.Min(Screen.width, Screen.height)/Ratio;
	} // END GetFontSize
// END GameControl class

} // ENd GameControl
