/*
 * Marks a nitro pickup as taken once the player's car is within gap of it on both x and z,
 * ignoring height, and sets GameControl.NosCollected. Collected is static, so all pickups share
 * one flag; OnEnable and Reset clear it.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class NitroBoost : MonoBehaviour
{
	[NonSerialized]
	public static bool Collected;
	[NonSerialized]
	public static bool anim;
	private Transform target;
	private int gap = 5;

	public static void Reset()
	{
		anim = false;
		Collected = false;
	}

	public virtual void Start()
	{
		target = GameObject.Find(GameControl.PlayerCar).transform;
	}

	public virtual void Update()
	{
		if (!(target.position.x > transform.position.x + gap))
		{
			if (!(target.position.x < transform.position.x - gap))
			{
				if (!(target.position.z > transform.position.z + gap))
				{
					if (!(target.position.z < transform.position.z - gap))
					{
						if (!Collected)
						{
							Collected = true;
							GameControl.NosCollected = true;
						}
					}
				}
			}
		}
	}

	public virtual void OnEnable()
	{
		Collected = false;
	}

	public virtual IEnumerator DestroyObject()
	{
		// Deactivates rather than destroys the object, half a second after the coroutine starts.
		yield return new WaitForSeconds(0.5f);
		gameObject.SetActive(false);
	}

	public virtual void Main()
	{
	}
}
