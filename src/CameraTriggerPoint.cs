/*
 * A trigger volume that defines an alternate camera from a helper camera and a focus point placed
 * by hand. Awake turns them into distance, rotation and fov, then hides the helpers. Entering the
 * trigger asks CameraScript to blend to this camera. Leaving it returns to the default only if the
 * camera is temporary and the player has landed.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class CameraTriggerPoint : CameraDefinition {

	public Transform focusPoint;	
	
	private bool triggered = false;
	private bool exited = false;
	
	public void Awake() {
		// This is focus minus camera, which matches CameraScript placing the camera at target
		// minus distance.
		distance = focusPoint.position - camera.transform.position;
		rotation = camera.transform.rotation;
		fov = camera.fov;

		DestroyHelper();
	}
	
	public void DestroyHelper() {
		GetComponent<MeshRenderer>().enabled = false;
		focusPoint.gameObject.SetActive(false);
	}
	
	public void OnTriggerEnter(Collider collider) {
		if (triggered)
			return;
			
		Camera.main.GetComponent<CameraScript>().SetNextCamera(this);
	}
	
	public void OnTriggerExit(Collider collider) {		
		if (!isTemporary)
			return;
		if (exited)
			return;
		if(!Global.player.HasLanded()){
			return;
		}
		
		Camera.main.GetComponent<CameraScript>().BackToDefaultCamera();
	}
	
	private void Scale() {
		if (focusPoint != null) {
			focusPoint.localScale = new Vector3(1 / transform.localScale.x, 1 / transform.localScale.y, 1 / transform.localScale.z);
		}
	}
}
