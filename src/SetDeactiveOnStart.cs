/*
 * Hides its game object in Start, so it stays active during Awake.
 */
using UnityEngine;

public class SetDeactiveOnStart : MonoBehaviour 
{
	void Start () 
	{
		gameObject.SetActive(false);
	}
}
