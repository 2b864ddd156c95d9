/*
 * A component whose Start and OnGUI hooks do nothing.
 */
using UnityEngine;

public class garagemix : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnGUI()
	{
	}
}
