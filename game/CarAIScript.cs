/*
 * Drives a traffic car forward along z each frame and, once it has covered
 * GameControl.distanceToCover since its start point, yaws it toward a fixed lane x position so the
 * forward motion carries it sideways, then straightens it when the lane is reached. setPosition
 * re-arms the car for each run by recording a new start point, the direction and the lateral
 * distance that NavigateToRight or NavigateToLeft measure progress against. Update also blinks the
 * indicators every half second and deactivates the car once the player is far enough ahead.
 */
using UnityEngine;
using System;
public enum CarDirection{Static, Right,Left,Normal};
 [System.Serializable]

public class CarAIScript : MonoBehaviour{
private Transform mTransform;
private float startPoint;
private float distanceCovered;
private bool turned;
private bool activated;
public CarDirection carPosition;
private RaycastHit hit;
private GameObject PlayerCar;
private float TrackRightPos;
private float TrackLeftPos;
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
// Target lane x positions; the right lane is at the larger x.
TrackRightPos = 258f;
TrackLeftPos = 241f;
TmRightIndicator = mTransform.Find("IndicatorRight");
TmLeftIndicator = mTransform.Find("IndicatorLeft");
TmRightIndicator.renderer.enabled = false;
TmLeftIndicator.renderer.enabled = false;

}
public  CarAIScript ()
    {
        this.carPosition = CarDirection.Right;
        this.TyreRotationSpeed = 10;
        this.rotationValue = 0.5f;
    }

public virtual void Start() {
startPoint = mTransform.position.z;
PlayerCar = GameObject.Find(GameControl.PlayerCar);
LastNotedTime = Time.time;GUIScript = (GameGUI) GameObject.Find("Controller").GetComponent("GameGUI");
}

public virtual void Update() {

// Blink timer: elapsed is rounded to tenths, so a gap of 0.46 s already counts as 0.5 and toggles
// the lights.
float elapsed = Time.time-LastNotedTime;
elapsed = Mathf.Round(elapsed * 10) / 10;
if(elapsed>=0.5)
{
LastNotedTime = Time.time;
if(Indicators) 
{
if(carPosition == CarDirection.Static) 
{
TmRightIndicator.renderer.enabled = false;
TmLeftIndicator.renderer.enabled = false;
}
else if(carPosition == CarDirection.Right) TmRightIndicator.renderer.enabled = false;
else if(carPosition == CarDirection.Left) TmLeftIndicator.renderer.enabled = false;
Indicators=false;
}
else
{
// Static lights both sides; Right or Left light only that side and only until the turn finishes;
// Normal lights none.
if(carPosition == CarDirection.Static)
 {
TmRightIndicator.renderer.enabled = true;
TmLeftIndicator.renderer.enabled = true;
}
else if(!turned && carPosition == CarDirection.Right) TmRightIndicator.renderer.enabled = true;
else if(!turned && carPosition == CarDirection.Left) TmLeftIndicator.renderer.enabled = true;
Indicators=true;
}
}
if(carPosition == CarDirection.Static)
{
}
else
{
// Translate works in local space, so the yaw set by the Navigate methods turns this forward motion
// into sideways drift.
mTransform.Translate (Vector3.forward *Time.deltaTime * 58);
mTransform.animation.Play("TyresRotation");
foreach (AnimationState animState in mTransform.animation) 
{
animState.speed = 1;
}
distanceCovered = mTransform.position.z - startPoint;

// Before distanceToCover is reached, and after turned is set, the else branch zeroes the y
// rotation component to keep the car straight.
if(turned == false && distanceCovered>=GameControl.distanceToCover )
 {
CarDirection direction = carPosition;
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

// Truncated to int, so the player must be a full destroyAfterDistance ahead on z before the car is
// reset and deactivated.
int distance = (int)(PlayerCar.transform.position.z -mTransform.position.z);
if(distance>=GameControl.destroyAfterDistance){
Reset();
mTransform.gameObject.SetActive(false);
}
}

/// <summary>
/// Reactivates the car and clears every per-run flag; the lateral totals taken here are the 100
/// percent baseline that the Navigate methods divide by.
/// </summary>
public virtual void setPosition(CarDirection direction) {
if(!mTransform.gameObject.activeSelf) mTransform.gameObject.SetActive(true);
turned=false;
startPoint = mTransform.position.z;
SpeedAdded=false;
LastNotedTime=Time.time;
Indicators = false;
TmRightIndicator.renderer.enabled = false;
TmLeftIndicator.renderer.enabled = false;
carPosition = direction;

TotalDistanceRight = Mathf.Abs(TrackRightPos - mTransform.position.x);
TotalDistanceLeft =  Mathf.Abs(TrackLeftPos - mTransform.position.x);
}

public virtual void NavigateToRight() {
float currentXPos = mTransform.position.x;
float distanceleft =  TrackRightPos - currentXPos;
// Percent of the lane change still to go: with TotalDistanceRight 10 and x at 251, distanceleft is
// 7 and remaining is 70.
int remaining = (int) (Mathf.Abs(distanceleft*100/TotalDistanceRight));

mTransform.rotation = Quaternion.Euler(mTransform.rotation.eulerAngles.x, rotationValue, mTransform.rotation.eulerAngles.z);
if(remaining>1)
{
// Yaw rises toward the midpoint and falls after it: remaining 70 and 30 both give 3 degrees and 50
// gives the peak of 5; at 1 or below the turn is done.
if(remaining>50) rotationValue = (100-remaining)*0.1f;
else if(remaining<=50) rotationValue = (remaining)*0.1f;
}
else turned = true;
}
public virtual void NavigateToLeft() {
float currentXPos = mTransform.position.x;
float distanceleft = Mathf.Abs(TrackLeftPos - currentXPos);
// Same percent scheme, but the yaw below is negated to steer toward the smaller x.
int remaining = (int) (Mathf.Abs(distanceleft*100/TotalDistanceLeft));

mTransform.rotation = Quaternion.Euler(mTransform.rotation.eulerAngles.x, -rotationValue, mTransform.rotation.eulerAngles.z);
if(remaining>1)
{
if(remaining>50) rotationValue = (100-remaining)*0.1f;
else if(remaining<=50) rotationValue = (remaining)*0.1f;
}
else turned = true;
}

public virtual void Reset() {
mTransform.rotation = Quaternion.identity;
}
}
