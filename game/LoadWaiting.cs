/*
 * Waits fifty end-of-frame yields, then loads the scene at build index 1.
 */
using System.Collections;
using UnityEngine;

public class LoadWaiting : MonoBehaviour
{
	private IEnumerator Start()
	{
		int i = 0;
		while (i < 50)
		{
			yield return new WaitForEndOfFrame();
			i++;
		}
		Application.LoadLevel(1);
	}
}
