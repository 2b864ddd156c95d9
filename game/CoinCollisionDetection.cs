/*
 * Collects a coin when the player car comes within gap units of it on both x and z, adding coins
 * and 50 score through GameControl and, until Reset clears anim, tweening the Pyramid object away
 * once.
 */
using UnityEngine;
using System.Collections;
 [System.Serializable]
public class CoinCollisionDetection : MonoBehaviour{
private Transform target;

private int gap = 5;

 /// <summary>
 /// Static, so one collection blocks every coin instance until Reset or any coin's OnEnable clears
 /// it.
 /// </summary>
 public static bool Collected;

 static GameObject Pyramid;

public float distance = 2.0f;

public float angle = 45.0f;

static  CoinCollisionDetection (){}
 public static bool anim;

public virtual void Start() {
target = GameObject.Find(GameControl.PlayerCar).transform;

Pyramid = GameObject.Find("Pyramid");
}
public static void  Reset (){
anim= false;
Collected = false;
}
public virtual void Update() {
// Inclusive square test: player x and z each within 5 of the coin.
if(!(target.position.x>transform.position.x+gap))
{
if(!(target.position.x<transform.position.x-gap))
{
if(!(target.position.z>transform.position.z+gap))
{
if(!(target.position.z<transform.position.z-gap) && !Collected)
{
Collected = true;
GameControl.GetInstance().AddCoins();
GameControl.GetInstance().AddScore(50);
if(!anim){
LeanTween.move(Pyramid, new Vector3(Pyramid.transform.position.x+35, Pyramid.transform.position.y+50, Pyramid.transform.position.z+100), 1.0F);
anim = true;
}
return;
}
}
}
}
}

public virtual void OnEnable() {
Collected = false;
}

public virtual IEnumerator DestroyObject() {
yield return new WaitForSeconds(0.5f);
gameObject.SetActive(false);
}
}
