/*
 * Once, on start, gives the default animation clip a random playback speed between minSpeed and
 * maxSpeed.
 */
using System;
using UnityEngine;

[Serializable]
public class SM_animSpeedRandomizer : MonoBehaviour
{
	public float minSpeed = 0.7f;
	public float maxSpeed = 1.5f;

	public virtual void Start()
	{
		animation[animation.clip.name].speed = UnityEngine.Random.Range(minSpeed, maxSpeed);
	}

	public virtual void Main()
	{
	}
}
