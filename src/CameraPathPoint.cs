/*
 * Per-waypoint data for the scripted camera flight. The movement curve, rest time and speed are
 * set by hand. The hidden fields are runtime state that CameraScript fills in as it moves toward
 * the point.
 */
using UnityEngine;

public class CameraPathPoint : MonoBehaviour {
	
	public AnimationCurve moveCurve;
	
	public float restDuration = 1.0f;
	public float moveMetersPerSecond = 50.0f;
	
	[HideInInspector]
	public float fov;
	[HideInInspector]
	public float startFOV;
	
	[HideInInspector]
	public float movedTime;
	[HideInInspector]
	public float restedDuration;
	
	[HideInInspector]
	public Vector3 startPosition;
	[HideInInspector]
	public Quaternion startRotation;
	[HideInInspector]
	public Vector3 targetCameraPosition;
	[HideInInspector]
	public Quaternion targetCameraRotation;
	[HideInInspector]
	public Transform cameraTransform;
	
	[HideInInspector]
	public float moveTime;
	
	/// <summary>
	/// When set, MoveToPoint replaces the target with the player's current camera position.
	/// </summary>
	[HideInInspector]
	public bool playerLinked;
}
