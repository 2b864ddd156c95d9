/*
 * On start plays one clip picked at random from animList at a random speed between minSpeed and
 * maxSpeed. The integer Range excludes its upper bound, so the index stays inside the list, which
 * must hold at least one clip.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SM_animRandomizer : MonoBehaviour
{
	public AnimationClip[] animList;
	public AnimationClip actualAnim;
	public float minSpeed = 0.7f;
	public float maxSpeed = 1.5f;

	public virtual void Start()
	{
		float clipNumb = Mathf.Round(UnityEngine.Random.Range(0, Extensions.get_length(animList)));
		actualAnim = animList[(int)clipNumb];
		animation.Play(actualAnim.name);
		animation[actualAnim.name].speed = UnityEngine.Random.Range(minSpeed, maxSpeed);
	}

	public virtual void Main()
	{
	}
}
