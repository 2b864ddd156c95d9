/*
 * Lowers _AllPower from startStr by speed × startStr per second, unclamped: the defaults 2 and 3
 * give 2 − 6t, zero after a third of a second.
 */
using System;
using UnityEngine;

[Serializable]
public class SM_TransRimShaderFader : MonoBehaviour
{
	public float startStr = 2;
	public float speed = 3;
	private float timeGoes;
	private float currStr;

	public virtual void Update()
	{
		timeGoes += Time.deltaTime * speed * startStr;
		currStr = startStr - timeGoes;
		renderer.material.SetFloat("_AllPower", currStr);
	}

	public virtual void Main()
	{
	}
}
