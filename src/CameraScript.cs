/*
 * Drives the main camera in two modes. While nextPoint is set, Update flies the camera through the
 * scene's CameraPathPoints in height order, blending position, rotation and fov along each point's
 * curve, then resting before the next point. When nextPoint is null, LateUpdate follows the player
 * at cameraDistance and eases toward the current CameraDefinition. Trigger volumes swap that
 * definition through SetNextCamera and BackToDefaultCamera. Start must run before
 * PlayCinematicOpening, because it fills and prepares the list of points.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraScript : MonoBehaviour {

public List<CameraPathPoint> cameraPathPoints = new List<CameraPathPoint>();
	public PlatformManager platformManager;

	public Vector3 cameraDistance;
	public Vector3 direction;
	private CameraPathPoint firstPoint;
	private CameraPathPoint lastPoint;
	private CameraPathPoint nextPoint;
	private CameraDefinition defaultCameraDefinition;
	private CameraDefinition nextCameraDefinition;

	public Player player;
	private Camera playerCamera;
	private Bounds groundBounds;

	private void Start() {
		ComputeGroundBounds();

		player = Global.player;
		playerCamera = Camera.main;

		// The player's own definition is the default; its distance also sets the offset for the
		// path targets.
		nextCameraDefinition = player.GetComponent<CameraDefinition>();
		defaultCameraDefinition = nextCameraDefinition;
		cameraDistance = nextCameraDefinition.distance;
		
		cameraPathPoints.AddRange(FindObjectsOfType<CameraPathPoint>());
		cameraPathPoints.Sort(new CameraPathPointComparer());
		foreach (CameraPathPoint point in cameraPathPoints) {
			// By default, the target sits back from the point by cameraDistance and keeps the
			// current rotation and fov. A direct child named "Camera" overrides all three and is
			// disabled so it doesn't render.
			point.targetCameraPosition = point.transform.position - cameraDistance;
			point.targetCameraRotation = playerCamera.transform.rotation;
			point.fov = playerCamera.fov;
			
			Transform cameraTransform = point.transform.FindChild("Camera"); // only 1st level
			if (cameraTransform != null) {
				point.fov = cameraTransform.GetComponent<Camera>().fov;
				point.cameraTransform = cameraTransform;
				point.targetCameraPosition = cameraTransform.position;
				point.targetCameraRotation = cameraTransform.rotation;
				cameraTransform.GetComponent<Camera>().enabled = false;
			}
		}
		
		// This throws if the scene has no CameraPathPoint. The first point rests twice as long.
		// The last point follows the player, so the flight ends where follow mode starts.
		firstPoint = cameraPathPoints[0];
		firstPoint.restDuration *= 2;
		lastPoint = cameraPathPoints[cameraPathPoints.Count-1];
		lastPoint.cameraTransform = transform;
		lastPoint.playerLinked = true;
		nextPoint = null;
	}

	public void ComputeGroundBounds(){
		GameObject[] groundGOs = GameObject.FindGameObjectsWithTag("Ground");
		// A zero box at the origin until the first ground mesh replaces it.
		groundBounds = new Bounds(Vector3.zero, Vector3.zero);
		for (int i = 0; i < groundGOs.Length; i++) {
			MeshRenderer mRenderer = groundGOs[i].GetComponent<MeshRenderer>();
			if(mRenderer != null){
				Bounds meshBounds = mRenderer.bounds;	
				if (groundBounds.size.magnitude == 0f) {
					groundBounds = meshBounds;
				} else {
					groundBounds.Encapsulate(meshBounds);
				}
			}
		}

		// Expand grows the box by 5 in total along each axis. With no ground renderers, the x
		// clamp becomes -2.5 to 2.5.
		groundBounds.Expand(5f);
	}
	
	/// <summary>
	/// Clearing nextPoint hands control to LateUpdate's follow mode on the next frame.
	/// </summary>
	public void AbortCinematicOpening() {
		PositionAtPoint(cameraPathPoints[cameraPathPoints.Count-1]);
		nextPoint = null;
		Global.global.hud.DoneCinematicOpening();
	}
	
	public void PlayCinematicOpening() {
		PositionAtPoint(cameraPathPoints[0]);
		// MoveToPoint gives the first point a moveTime of 0, so the camera only rests here before
		// heading to the second point.
		MoveToPoint(cameraPathPoints[0]);
	}
	
	private void PositionAtPoint(CameraPathPoint point) {
		transform.position = point.targetCameraPosition;
		transform.rotation = point.targetCameraRotation;
		playerCamera.fov = point.fov;
	}
	
	/// <summary>
	/// A null point ends the flight and tells the HUD. Otherwise this records the start pose and
	/// sets the travel time to distance / moveMetersPerSecond, with a 1-second minimum. At 50 m/s,
	/// 200 m takes 4 s and 30 m takes 1 s.
	/// </summary>
	private void MoveToPoint(CameraPathPoint point) {
		nextPoint = point;
		if (nextPoint == null) {
			Global.global.hud.DoneCinematicOpening();
			return;
		}
		
		if (point.playerLinked) {
			nextPoint.targetCameraPosition = player.GetCameraPosition() - cameraDistance;
		}
		
		// Update moves the camera to startPosition + direction × alpha, so direction must be fixed
		// at the start of the move.
		direction = nextPoint.targetCameraPosition - transform.position;
		float distance = Vector3.Distance(nextPoint.targetCameraPosition, transform.position); 
		
		nextPoint.movedTime = 0;
		nextPoint.restedDuration = 0;
		nextPoint.moveTime = Mathf.Max(1, distance / nextPoint.moveMetersPerSecond);
		nextPoint.startPosition = transform.position;
		nextPoint.startRotation = transform.rotation;
		nextPoint.startFOV = playerCamera.fov;
		
		if(nextPoint == firstPoint) {
			nextPoint.moveTime = 0;
		}
		
		// A zero rest makes the handover to follow mode immediate once the camera arrives.
		if(nextPoint == lastPoint) {
			nextPoint.restDuration = 0;
		}
	}
	
	private void Update() {
		if (nextPoint != null) {
			nextPoint.movedTime += Time.deltaTime;
			if (nextPoint.movedTime >= nextPoint.moveTime) {
				// Clamping keeps alpha at 1 while the camera rests, so it holds the target pose.
				nextPoint.movedTime = nextPoint.moveTime;
				nextPoint.restedDuration += Time.deltaTime;
				if(nextPoint.restedDuration >= nextPoint.restDuration) {
					int index = cameraPathPoints.IndexOf(nextPoint);
					if ((index + 1) == cameraPathPoints.Count) {
						MoveToPoint(null);
					}
					else {
						MoveToPoint(cameraPathPoints[index+1]);
					}
					// nextPoint has just changed and may be null, so this frame skips
					// interpolation.
					return;
				}
			}
			
			// A moveTime of 0 skips interpolation, which avoids dividing by zero and leaves the
			// pose PositionAtPoint set.
			if (nextPoint.moveTime > 0) {
				// This is the fraction of the move done: 2 s into a 4 s move gives 0.5. The curve
				// then reshapes it, and the result is clamped to 0–1.
				float alpha = (1.0f / nextPoint.moveTime) * nextPoint.movedTime;
				alpha = nextPoint.moveCurve.Evaluate(alpha);
				alpha = Mathf.Clamp01(alpha);
				
				transform.position = nextPoint.startPosition + (direction * alpha);
				transform.rotation = Quaternion.Lerp(nextPoint.startRotation, nextPoint.targetCameraRotation, alpha);
				playerCamera.fov = Mathf.Lerp(nextPoint.startFOV, nextPoint.fov, alpha);
			}
		}
	}
	
	public void LateUpdate() {
		if (nextPoint == null) {
			// The factor is deltaTime / transitionToTime, for example 1/60 s over 1 s ≈ 0.017 each
			// frame. This gives a gradual approach rather than a transition of fixed length.
			float alpha = Time.deltaTime / nextCameraDefinition.transitionToTime;
			cameraDistance = Vector3.Lerp(cameraDistance, nextCameraDefinition.distance, alpha);

			Vector3 newPos = player.GetCameraPosition() - cameraDistance;
			// This keeps the camera at least 9 high and inside the ground's x range.
			newPos.y = Mathf.Max(newPos.y, 9);
			newPos.x = Mathf.Clamp(newPos.x, groundBounds.min.x, groundBounds.max.x);
			transform.position = newPos;
			transform.rotation = Quaternion.Lerp(playerCamera.transform.rotation, nextCameraDefinition.rotation, alpha);

			playerCamera.fov = Mathf.Lerp(playerCamera.fov, nextCameraDefinition.fov, alpha);
		}
	}

	public void SetNextCamera(CameraDefinition camera) {
		nextCameraDefinition = camera;
	}
	
	public void BackToDefaultCamera() {
		// The return blend uses the leaving definition's transitionFromTime. This overwrites the
		// default's own value until the next call.
		defaultCameraDefinition.transitionToTime = nextCameraDefinition.transitionFromTime;
		nextCameraDefinition = defaultCameraDefinition;
	}
}
