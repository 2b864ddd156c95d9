/*
 * Places a wheel mesh where its WheelCollider's suspension puts it by raycasting down from the
 * collider centre, then steers and spins it, and spawns SlipPrefab at the contact point while
 * sideways slip exceeds 2.
 */
using System;
using UnityEngine;
 [System.Serializable]

public class WheelAlignment_Script : MonoBehaviour{
public WheelCollider CorrespondingCollider;

public GameObject SlipPrefab;

float RotationValue=0.0f;

public virtual void Update() {
var myHit = new RaycastHit();
Vector3 position = CorrespondingCollider.transform.TransformPoint(CorrespondingCollider.center);
if(Physics.Raycast(position,-CorrespondingCollider.transform.up, out myHit,CorrespondingCollider.suspensionDistance+CorrespondingCollider.radius))
{
transform.position = myHit.point + (CorrespondingCollider.transform.up * CorrespondingCollider.radius);
}
else
{
// With no ground within reach, the wheel hangs at full suspension extension.
transform.position = position - (CorrespondingCollider.transform.up * CorrespondingCollider.suspensionDistance);
}
transform.rotation = CorrespondingCollider.transform.rotation * Quaternion.Euler(RotationValue, CorrespondingCollider.steerAngle, 0);
// rpm times 6 gives degrees per second (360/60), so 100 rpm spins the wheel 600 degrees a second.
RotationValue += CorrespondingCollider.rpm * (6) * Time.deltaTime;

var wheelHit = new WheelHit();
CorrespondingCollider.GetGroundHit(out wheelHit);
if(Mathf.Abs(wheelHit.sidewaysSlip)>2f&&SlipPrefab)
Instantiate(SlipPrefab,wheelHit.point,Quaternion.identity);
}
}
