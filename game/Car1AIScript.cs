/// <summary>
/// Drives a traffic car along z at 58 units per second and blinks its indicators every half second.
/// Once the car is GameControl.distanceToCover past its start point, it steers one lane over until
/// it is within 1% of the target lane. setPosition reactivates the car, clears its turn state and
/// measures the lateral gap through FindVehicleDistance; in this class that is the only place the
/// gap is set. Update switches the car off once the player is GameControl.destroyAfterDistance
/// ahead.
/// </summary>
[System.Serializable]
public class Car1AIScript : UnityEngine.MonoBehaviour
{
	
	private UnityEngine.Transform mTransform;
	
	private float startPoint;
	
	private float distanceCovered;
	
	public CarDirection carDirection = CarDirection.Right;
	
	public CarPosition carPosition = CarPosition.Left;
	
	/// <summary>
	/// Set once a lane change is within 1% of its target; after that the car drives straight.
	/// </summary>
	private bool turned;
	
	private bool activated;
	
	private UnityEngine.RaycastHit hit;
	
	private UnityEngine.GameObject PlayerCar;
	
	private float TrackRightPos;
	
	private float TrackLeftPos;
	
	private float TrackCenterPos;
	
	private float TotalDistanceRight;
	
	private float TotalDistanceLeft;
	
	private int TyreRotationSpeed = 10;
	
	private float rotationValue = 0.5f;
	
	private bool SpeedAdded;
	
	private UnityEngine.Transform TmRightIndicator;
	
	private UnityEngine.Transform TmLeftIndicator;
	
	private float LastNotedTime;
	
	private bool Indicators;
	
	private GameGUI GUIScript;
	
	public UnityEngine.AudioClip coinsSound;
	
	public virtual void  Awake()
	{
		mTransform = transform;
		TrackRightPos = GameControl.TruckPosRight;
		TrackLeftPos = GameControl.TruckPosLeft;
		TrackCenterPos = GameControl.TruckPosCenter;
		TmRightIndicator = mTransform.Find("IndicatorRight");
		TmLeftIndicator = mTransform.Find("IndicatorLeft");
		TmRightIndicator.renderer.enabled = false;
		TmLeftIndicator.renderer.enabled = false;
	}
	
	public virtual void  Start()
	{
		startPoint = mTransform.position.z;
		PlayerCar = UnityEngine.GameObject.Find(GameControl.PlayerCar);
		LastNotedTime = UnityEngine.Time.time;
		GUIScript = (GameGUI)UnityEngine.GameObject.Find("Controller").GetComponent("GameGUI");
	}
	
	public virtual void  Update()
	{
		float elapsed = UnityEngine.Time.time - LastNotedTime;
		
		// Rounding to tenths makes the toggle fire on the first frame whose elapsed time rounds to
		// 0.5 or more, such as 0.47 s.
		elapsed = UnityEngine.Mathf.Round(elapsed * 10.0f) / 10.0f;
		
		if (elapsed >= 0.5f)
		{
			LastNotedTime = UnityEngine.Time.time;
			if (Indicators)
			{
				// Static cars blink both indicators. Right and Left cars blink only their own
				// side, and only until turned is set, so their blinking stops after the lane
				// change.
				if (carDirection == CarDirection.Static)
				{
					TmRightIndicator.renderer.enabled = false;
					TmLeftIndicator.renderer.enabled = false;
				}
				else if (carDirection == CarDirection.Right)
					TmRightIndicator.renderer.enabled = false;
				else if (carDirection == CarDirection.Left)
					TmLeftIndicator.renderer.enabled = false;
				Indicators = false;
			}
			else
			{
				if (carDirection == CarDirection.Static)
				{
					TmRightIndicator.renderer.enabled = true;
					TmLeftIndicator.renderer.enabled = true;
				}
				else if (!turned && carDirection == CarDirection.Right)
					TmRightIndicator.renderer.enabled = true;
				else if (!turned && carDirection == CarDirection.Left)
					TmLeftIndicator.renderer.enabled = true;
				Indicators = true;
			}
		}
		
		if (carDirection == CarDirection.Static)
		{
		}
		else
		{
			// Moving along its own forward axis lets the yaw set while steering carry the car
			// sideways in x.
			mTransform.Translate(UnityEngine.Vector3.forward * UnityEngine.Time.deltaTime * 58);
			mTransform.animation.Play("TyresRotation");
			
			distanceCovered = mTransform.position.z - startPoint;
			if (!turned && !(distanceCovered < GameControl.distanceToCover))
			{
				switch (carDirection)
				{
				
				case CarDirection.Right:
					NavigateToRight();
					break;
				case CarDirection.Left:
					NavigateToLeft();
					break;
				case CarDirection.Normal:
					UnityEngine.Quaternion normalRotation = mTransform.rotation;
					normalRotation.y = 0;
					mTransform.rotation = normalRotation;
					break;
				}
			}
			else
			{
				// Zeroing y of a yaw-only rotation removes the yaw, so the car faces straight
				// along z outside the lane change.
				UnityEngine.Quaternion straightRotation = mTransform.rotation;
				straightRotation.y = 0;
				mTransform.rotation = straightRotation;
			}
		}
		
		int distance = (int)(PlayerCar.transform.position.z - mTransform.position.z);
		if (distance >= GameControl.destroyAfterDistance)
		{
			Reset();
			gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// carPosition is assigned before FindVehicleDistance because that method reads it. The gap is
	/// measured from the current x, so the car must already be in its lane.
	/// </summary>
	virtual public void  setPosition(CarDirection direction, CarPosition position)
	{
		if (!gameObject.activeSelf)
			gameObject.SetActive(true);
		
		turned = false;
		startPoint = mTransform.position.z;
		SpeedAdded = false;
		LastNotedTime = UnityEngine.Time.time;
		Indicators = false;
		TmRightIndicator.renderer.enabled = false;
		TmLeftIndicator.renderer.enabled = false;
		carDirection = direction;
		carPosition = position;
		FindVehicleDistance(direction);
	}
	
	virtual public void  NavigateToRight()
	{
		// A Left car aims for the center lane, and any other car aims for the right lane.
		float currentXPos = mTransform.position.x;
		
		float dist;
		if (carPosition == CarPosition.Left)
			dist = UnityEngine.Mathf.Abs(TrackCenterPos - currentXPos);
		else
			dist = UnityEngine.Mathf.Abs(TrackRightPos - currentXPos);
		
		// Percent of the lateral gap still left: with a total of 4 and 3 units to go, remaining is
		// 75.
		int remaining = (int)UnityEngine.Mathf.Abs(dist * 100 / TotalDistanceRight);
		UnityEngine.Quaternion mRotation;
		mRotation = mTransform.rotation;
		UnityEngine.Vector3 mEulerAngles = mRotation.eulerAngles;
		mEulerAngles.y = this.rotationValue;
		mRotation.eulerAngles = mEulerAngles;
		mTransform.rotation = mRotation;
		
		// The yaw for the next frame rises while more than half the gap remains and falls after
		// that, peaking at 5 degrees; 75 and 25 both give 2.5. At 1% or less, the turn is done.
		if (remaining > 1)
		{
			if (remaining > 50)
				this.rotationValue = (100 - remaining) * 0.1f;
			else if (remaining <= 50)
				this.rotationValue = remaining * 0.1f;
			
		} else
			this.turned = true;
	}
	
	virtual public void  NavigateToLeft()
	{
		// A Right car aims for the center lane, and any other car aims for the left lane.
		float currentXPos = mTransform.position.x;
		
		float dist;
		if (carPosition == CarPosition.Right)
			dist = UnityEngine.Mathf.Abs(TrackCenterPos - currentXPos);
		else
			dist = UnityEngine.Mathf.Abs(TrackLeftPos - currentXPos);
		
		int remaining = (int)UnityEngine.Mathf.Abs(dist * 100 / TotalDistanceLeft);
		
		UnityEngine.Quaternion mRotation;
		mRotation = mTransform.rotation;
		UnityEngine.Vector3 mEulerAngles = mRotation.eulerAngles;
		// The negative yaw mirrors the positive yaw of NavigateToRight.
		mEulerAngles.y = -this.rotationValue;
		mRotation.eulerAngles = mEulerAngles;
		mTransform.rotation = mRotation;
		
		if (remaining > 1)
		{
			if (remaining > 50)
				this.rotationValue = (100 - remaining) * 0.1f;
			else if (remaining <= 50)
				this.rotationValue = remaining * 0.1f;
			
		} else
			this.turned = true;
	}
	
	/// <summary>
	/// A car already in the outer lane on that side gets no new total and keeps its old one. Static
	/// and Normal directions set nothing.
	/// </summary>
	virtual public void  FindVehicleDistance(CarDirection direction)
	{
		switch (direction)
		{
		case CarDirection.Right:
			if (carPosition == CarPosition.Left)
				this.TotalDistanceRight = UnityEngine.Mathf.Abs(TrackCenterPos - mTransform.position.x);
			else if (carPosition == CarPosition.Center)
				this.TotalDistanceRight = UnityEngine.Mathf.Abs(TrackRightPos - mTransform.position.x);
			break;
		case CarDirection.Left:
			if (carPosition == CarPosition.Right)
				this.TotalDistanceLeft = UnityEngine.Mathf.Abs(TrackCenterPos - mTransform.position.x);
			else if (carPosition == CarPosition.Center)
				this.TotalDistanceLeft = UnityEngine.Mathf.Abs(TrackLeftPos - mTransform.position.x);
			break;
		}
	}
	
	/// <summary>
	/// Clears leftover yaw so that a car switched off mid-turn faces along z when setPosition
	/// reactivates it.
	/// </summary>
	virtual public void  Reset()
	{
		mTransform.rotation = UnityEngine.Quaternion.identity;
	}
}
