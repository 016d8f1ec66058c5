/*
 * Holds a camera offset, field of view and rotation, plus the blend times CameraScript uses when
 * moving toward this setup and away from it.
 */
using UnityEngine;

public class CameraDefinition : MonoBehaviour {
	
	public bool isTemporary = true;
	public Camera camera;
	[HideInInspector]
	public Vector3 distance;
	[HideInInspector]
	public float fov;
	[HideInInspector]
	public Quaternion rotation;
	public float transitionToTime = 1.0f;
	public float transitionFromTime = 1.0f;	
	
	private void Start() {
	}
	
	private void Update() {
	}	
}
