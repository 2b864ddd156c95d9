/*
 * Schedules its own GameObject for destruction destroyTime seconds, by default 5, after Start.
 */
using System;
using UnityEngine;

[Serializable]
public class SM_destroyThisTimed : MonoBehaviour
{
	public float destroyTime = 5;

	public virtual void Start()
	{
		UnityEngine.Object.Destroy(gameObject, destroyTime);
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
