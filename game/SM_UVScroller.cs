/*
 * Scrolls the _MainTex offset of the material at targetMaterialSlot by speedX and speedY units per
 * second, accumulating without wrapping.
 */
using System;
using UnityEngine;

[Serializable]
public class SM_UVScroller : MonoBehaviour
{
	public int targetMaterialSlot;
	public float speedY = 0.5f;
	public float speedX;
	private float timeWentX;
	private float timeWentY;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		timeWentY += Time.deltaTime * speedY;
		timeWentX += Time.deltaTime * speedX;
		renderer.materials[targetMaterialSlot].SetTextureOffset("_MainTex", new Vector2(timeWentX, timeWentY));
	}

	public virtual void Main()
	{
	}
}
