/*
 * Start, SendScore and Main have empty bodies, so attaching this has no effect.
 */
using System;
using UnityEngine;

[Serializable]
public class CreateScore : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void SendScore()
	{
	}

	public virtual void Main()
	{
	}
}
