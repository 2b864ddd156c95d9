using UnityEngine;

/// <summary>
/// Drives a traffic car along z at 58 units per second, blinks its indicators every half second,
/// and after GameControl.distanceToCover steers it one lane over until it is within 1% of the
/// target lane. Start measures the lateral gap from the directions set in the inspector, so a car
/// placed in the scene can change lanes without a setPosition call. setPosition later reactivates
/// the car and measures the gap again. Update switches the car off once the player is
/// GameControl.destroyAfterDistance ahead in z.
/// </summary>
[System.Serializable]
public class Car2AIScript : UnityEngine.MonoBehaviour
{
	
	private UnityEngine.Transform mTransform;
	
	private float startPoint;
	
	private float distanceCovered;
	
	public CarDirection carDirection = CarDirection.Right;
	
	public CarPosition carPosition = CarPosition.Left;
	
	/// <summary>
	/// Becomes true when the remaining gap falls to 1% or less; steering and side blinking then
	/// stop.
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
		
		// Runs after Awake has read the lane positions, and uses the current x as the starting
		// point of the lane change.
		FindVehicleDistance(carDirection);
	}
	
	public virtual void  Update()
	{
		float elapsed = UnityEngine.Time.time - LastNotedTime;
		
		// Elapsed time is rounded to tenths, so a value such as 0.53 s counts as 0.5 and triggers
		// the toggle.
		elapsed = UnityEngine.Mathf.Round(elapsed * 10.0f) / 10.0f;
		
		if (elapsed >= 0.5f)
		{
			LastNotedTime = UnityEngine.Time.time;
			if (Indicators)
			{
				// Static cars blink both sides like hazard lights. Right and Left cars blink one
				// side, and only while the turn is unfinished.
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
			// The car moves along its own forward axis, so any yaw set by NavigateToRight or
			// NavigateToLeft also shifts it in x.
			mTransform.Translate(UnityEngine.Vector3.forward * UnityEngine.Time.deltaTime * 58);
			mTransform.animation.Play("TyresRotation");
			
			distanceCovered = mTransform.position.z - startPoint;
			// Steering starts only after the car is at least distanceToCover past startPoint in z
			// and stops once turned is set.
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
				// For a rotation that is only a yaw, clearing the y component leaves the car
				// facing straight along z.
				UnityEngine.Quaternion straightRotation = mTransform.rotation;
				straightRotation.y = 0;
				mTransform.rotation = straightRotation;
			}
		}
		
		// The z gap is cast to int, so 7.9 units counts as 7; it is positive while the player is
		// ahead.
		int distance = (int)(PlayerCar.transform.position.z - mTransform.position.z);
		if (distance >= GameControl.destroyAfterDistance)
		{
			Reset();
			gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// carPosition must be set before FindVehicleDistance runs, because the lane pair it measures
	/// between depends on it. The car should already sit at its lane x.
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
		// A Left car targets the center lane, and any other car targets the right lane.
		float currentXPos = mTransform.position.x;
		
		float dist;
		if (carPosition == CarPosition.Left)
			dist = UnityEngine.Mathf.Abs(TrackCenterPos - currentXPos);
		else
			dist = UnityEngine.Mathf.Abs(TrackRightPos - currentXPos);
		
		// remaining is the gap still left as a percent of the total: 1 unit left of 4 gives 25.
		int remaining = (int)UnityEngine.Mathf.Abs(dist * 100 / TotalDistanceRight);
		UnityEngine.Quaternion mRotation;
		mRotation = mTransform.rotation;
		UnityEngine.Vector3 mEulerAngles = mRotation.eulerAngles;
		mEulerAngles.y = this.rotationValue;
		mRotation.eulerAngles = mEulerAngles;
		mTransform.rotation = mRotation;
		
		// Next-frame yaw follows a rise-and-fall curve with its peak of 5 degrees at 50%, so 60
		// and 40 both give 4 degrees. Reaching 1% or less marks the turn done.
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
		// A Right car targets the center lane, and any other car targets the left lane.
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
	/// Only Right and Left set a total. A car already in the outer lane on that side keeps its
	/// previous value.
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
	/// Straightens the car so it faces along z if it was switched off during a turn.
	/// </summary>
	virtual public void  Reset()
	{
		mTransform.rotation = UnityEngine.Quaternion.identity;
	}
}
