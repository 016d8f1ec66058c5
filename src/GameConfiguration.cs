/*
 * Serializable configuration class holding a single boolean field named dummy.
 */
using UnityEngine;

[System.Serializable]
public class GameConfiguration {
	public bool dummy;
}
