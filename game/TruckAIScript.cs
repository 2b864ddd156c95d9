/*
 * Drives a truck forward and, after GameControl.distanceToCover, steers it one lane over by yawing
 * toward a target x from GameControl's truck lane constants. The target depends on carPosition: a
 * Left truck heading right or a Right truck heading left aims for the center lane, and a Center
 * truck aims for the outer lane on that side. FindVehicleDistance stores the full lateral gap to
 * that target, and the Navigate methods turn the gap left into a percentage of it.
 */
using UnityEngine;
using System;
public enum CarPosition{Left,Center,Right};

 [System.Serializable]


public class TruckAIScript : MonoBehaviour{
private Transform mTransform;
private float startPoint;
private float distanceCovered;
private bool turned;
private bool activated;
public CarDirection carDirection;
public CarPosition carPosition;
private RaycastHit hit;
private GameObject PlayerCar;
private float TrackRightPos;
private float TrackLeftPos;
private float TrackCenterPos;
private float TotalDistanceRight;
private float TotalDistanceLeft;
private int TyreRotationSpeed;
private float rotationValue;
private bool SpeedAdded;
private Transform TmRightIndicator;
private Transform TmLeftIndicator;
private float LastNotedTime;
private bool Indicators;
private GameGUI GUIScript;
public AudioClip coinsSound;

public virtual void Awake(){

mTransform = transform;
TrackRightPos = GameControl.TruckPosRight;
TrackLeftPos = GameControl.TruckPosLeft;
TrackCenterPos = GameControl.TruckPosCenter;
TmRightIndicator = mTransform.Find("IndicatorRight");
TmLeftIndicator = mTransform.Find("IndicatorLeft");
TmRightIndicator.renderer.enabled = false;
TmLeftIndicator.renderer.enabled = false;

}
public  TruckAIScript ()
    {
        this.carDirection = CarDirection.Right;
        this.carPosition = CarPosition.Left;
        this.TyreRotationSpeed = 10;
        this.rotationValue = 0.5f;
    }

public virtual void Start() {
startPoint = mTransform.position.z;
PlayerCar = GameObject.Find(GameControl.PlayerCar);
// Computes the baseline lateral distance from the starting direction and lane, so a truck placed
// in the scene can turn without a setPosition call.
LastNotedTime = Time.time;GUIScript = (GameGUI) GameObject.Find("Controller").GetComponent("GameGUI");FindVehicleDistance(carDirection);
}

public virtual void Update() {

float elapsed = Time.time-LastNotedTime;
elapsed = Mathf.Round(elapsed * 10) / 10;
if(elapsed>=0.5)
{
LastNotedTime = Time.time;
if(Indicators) 
{
if(carDirection == CarDirection.Static) 
{
TmRightIndicator.renderer.enabled = false;
TmLeftIndicator.renderer.enabled = false;
}
else if(carDirection == CarDirection.Right) TmRightIndicator.renderer.enabled = false;
else if(carDirection == CarDirection.Left) TmLeftIndicator.renderer.enabled = false;
Indicators=false;
}
else
{
if(carDirection == CarDirection.Static)
 {
TmRightIndicator.renderer.enabled = true;
TmLeftIndicator.renderer.enabled = true;
}
else if(!turned && carDirection == CarDirection.Right) TmRightIndicator.renderer.enabled = true;
else if(!turned && carDirection == CarDirection.Left) TmLeftIndicator.renderer.enabled = true;
Indicators=true;
}
}
if(carDirection == CarDirection.Static)
{
}
else
{
// Local-space translation, so the yaw set by NavigateToRight or NavigateToLeft converts part of
// the forward speed into sideways movement.
mTransform.Translate (Vector3.forward *Time.deltaTime * 58);

mTransform.animation.Play("TyresRotation");
distanceCovered = mTransform.position.z - startPoint;

// Turning starts once the truck has travelled at least distanceToCover on z since startPoint;
// before that, and after turned is set, the y rotation is zeroed.
if(turned == false && !(distanceCovered<GameControl.distanceToCover))
 {
CarDirection direction = carDirection;
if (direction == CarDirection.Right)
{
NavigateToRight();
}
else if(direction == CarDirection.Left)
{
NavigateToLeft();
}
else if(direction == CarDirection.Normal)
{
mTransform.rotation = new Quaternion(mTransform.rotation.x, 0, mTransform.rotation.z, mTransform.rotation.w);
}
}
else
{
mTransform.rotation = new Quaternion(mTransform.rotation.x, 0, mTransform.rotation.z, mTransform.rotation.w);
}
}

// When the player is at least destroyAfterDistance ahead, truncated to whole units, the truck is
// straightened and deactivated until setPosition reactivates it.
int distance = (int)(PlayerCar.transform.position.z -mTransform.position.z);
if(distance>=GameControl.destroyAfterDistance){
Reset();
mTransform.gameObject.SetActive(false);
}
}

/// <summary>
/// Re-arms the truck for a new run; carPosition is assigned before FindVehicleDistance because that
/// method reads it to choose the target lane.
/// </summary>
public virtual void setPosition(CarDirection direction, CarPosition position) {
if(!mTransform.gameObject.activeSelf) mTransform.gameObject.SetActive(true);
turned=false;
startPoint = mTransform.position.z;
SpeedAdded=false;
LastNotedTime=Time.time;
Indicators = false;
TmRightIndicator.renderer.enabled = false;
TmLeftIndicator.renderer.enabled = false;
carDirection = direction;
carPosition = position;
FindVehicleDistance(direction);
}

public virtual void NavigateToRight() {
float currentXPos = mTransform.position.x;
float distanceleft;
 // The target matches FindVehicleDistance: the center lane from the left lane, otherwise the right
 // lane.
 if(carPosition==CarPosition.Left) 
 	distanceleft =  Mathf.Abs(TrackCenterPos - currentXPos);
 else
 	distanceleft =  Mathf.Abs(TrackRightPos - currentXPos);

// Percent of the lateral gap still left; with a total of 14 and 7 left it is 50, which gives the
// peak yaw of 5 degrees.
int remaining = (int)Mathf.Abs(distanceleft*100/TotalDistanceRight);
mTransform.rotation = Quaternion.Euler(mTransform.rotation.eulerAngles.x, rotationValue, mTransform.rotation.eulerAngles.z);
// At 1 percent or less turned is set, which keeps the indicator from relighting and hands control
// to Update's straightening branch.
if(remaining>1)
{
if(remaining>50) rotationValue = (100-remaining)*0.1f;
else if(remaining<=50) rotationValue = (remaining)*0.1f;
}
else turned = true;
}

public virtual void NavigateToLeft() {
float currentXPos = mTransform.position.x;
float distanceleft;
if(carPosition==CarPosition.Right) 
	distanceleft =  Mathf.Abs(TrackCenterPos - currentXPos);
	else
 	distanceleft =  Mathf.Abs(TrackLeftPos - currentXPos);

int remaining = (int)Mathf.Abs(distanceleft*100/TotalDistanceLeft);
// Negative yaw steers toward the smaller x; the angle applied is the one computed on the previous
// call.
mTransform.rotation = Quaternion.Euler(mTransform.rotation.eulerAngles.x, -rotationValue, mTransform.rotation.eulerAngles.z);
if(remaining>1)
{
if(remaining>50) rotationValue = (100-remaining)*0.1f;
else if(remaining<=50) rotationValue = (remaining)*0.1f;
}
else turned = true;
}

/// <summary>
/// Only the Left or Center lane sets TotalDistanceRight, and only the Right or Center lane sets
/// TotalDistanceLeft; any other pairing leaves the stored value as it was.
/// </summary>
public virtual void FindVehicleDistance(CarDirection direction) {
if(direction==CarDirection.Right)
 {
if(carPosition==CarPosition.Left) TotalDistanceRight = Mathf.Abs(TrackCenterPos - mTransform.position.x);
else if(carPosition==CarPosition.Center) TotalDistanceRight = Mathf.Abs(TrackRightPos - mTransform.position.x);
}
else if(direction==CarDirection.Left)
{
if(carPosition==CarPosition.Right) TotalDistanceLeft =  Mathf.Abs(TrackCenterPos - mTransform.position.x);
else if(carPosition==CarPosition.Center) TotalDistanceLeft =  Mathf.Abs(TrackLeftPos - mTransform.position.x);
}
}

/// <summary>
/// Clears all rotation so a reused truck starts straight.
/// </summary>
public virtual void Reset() {
mTransform.rotation = Quaternion.identity;
}
}
