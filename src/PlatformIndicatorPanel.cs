/*
 * Each late frame, once the HUD reports the game ready, projects the next platform into screen
 * space. If the platform is on screen, the arrow and distance label are hidden. Otherwise a long
 * line from the camera's screen point toward the platform is tested against the screen borders,
 * and the first hit places the arrow in canvas coordinates, turns it toward the platform and
 * refreshes the distance text. The cached shown state and last distance keep UI updates to frames
 * where something actually changed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class PlatformIndicatorPanel : MonoBehaviour {

	public HUD hud;

	private const float kArrowIndent = 55f;
	private Vector2 canvasReferenceResolution;
	private Player player;
	private PlatformManager platformManager;
	
	public Image nextPlatformArrow;
	public Text nextPlatformDistance;
	public Menu menuConfigure;
	

	private bool showingIndicator;
	private Vector3 angleToPlatform = Vector3.zero;
	private Rect screenRect;
	private StringBuilder distanceStringBuilder = new StringBuilder(10);
	private ScreenBorders screenBorders = new ScreenBorders(kArrowIndent);
	private int oldDistance = -1;

	public void Awake() {
		player = FindObjectOfType<Player>();
		platformManager = FindObjectOfType<PlatformManager>();
		canvasReferenceResolution = hud.GetComponent<CanvasScaler>().referenceResolution;
		// Starting from the arrow's own enabled state means the first ShowPlatformIndicator call
		// toggles only when the wanted state differs.
		showingIndicator = nextPlatformArrow.enabled;
		screenRect = new Rect (0f, 0f, Screen.width, Screen.height);
	}
	
	public void LateUpdate () {
		if (hud.gameReady) {
			UpdatePlatformIndicator();
		}
	}

	public void Restart() {
		platformManager.Restart();
		ShowPlatformIndicator(false);
	}
	
	void UpdatePlatformIndicator() {
		Vector3 platformPosition = platformManager.nextPlatform.transform.position;
		Vector3 platformScreenPosition =  Camera.main.WorldToScreenPoint(platformPosition);
		if (screenRect.Contains(platformScreenPosition)) {
			ShowPlatformIndicator(false);
		}
		else {
			ShowPlatformIndicator(true);
			Vector3 cameraPosition = player.GetCameraPosition();
			Vector3 cameraScreenPosition = Camera.main.WorldToScreenPoint(cameraPosition);
			Vector3 lineToPlatformNormalized = (platformScreenPosition - cameraScreenPosition).normalized;
			// The unit direction is stretched far enough that the segment from the camera point
			// runs well past every screen edge.
			lineToPlatformNormalized *= 10000f;
			Vector3 distantPoint = cameraScreenPosition + lineToPlatformNormalized;
			bool hasIntersection = false;
			Vector2 intersection = Vector2.zero;
			// The loop stops at the first border type, in enum order, that reports an
			// intersection.
			for (int i = 0; i < ScreenBorders.kBorderTypeCounts && !hasIntersection; i++) {
				BorderType borderType = (BorderType)i;
				intersection = screenBorders.GetIntersection(borderType, cameraScreenPosition, distantPoint, out hasIntersection);
			}
			if (hasIntersection) {
				// Border hits are in screen pixels, but the arrow is anchored in the canvas
				// reference resolution, so both axes are rescaled.
				float arrowPositionX = GameEngineMath.ScaleValueWithSource(intersection.x, 0f, Screen.width, 0f, canvasReferenceResolution.x);
				float arrowPositionY = GameEngineMath.ScaleValueWithSource(intersection.y, 0f, Screen.height, 0f, canvasReferenceResolution.y);
				nextPlatformArrow.rectTransform.anchoredPosition = new Vector3(arrowPositionX, arrowPositionY, 0f);
				angleToPlatform.z = GameEngineMath.AngleFromToD(cameraPosition, platformPosition);
				nextPlatformArrow.rectTransform.rotation = Quaternion.Euler(angleToPlatform);
				int distance = (int)Vector3.Distance(cameraPosition, platformPosition);
				// The text is rebuilt only when the whole-metre distance changes, reusing one
				// StringBuilder so unchanged frames allocate no new strings.
				if (distance != oldDistance) {
					distanceStringBuilder.Length = 0;
					distanceStringBuilder.Append(distance);
					distanceStringBuilder.Append("m");
					nextPlatformDistance.text = distanceStringBuilder.ToString();
					oldDistance = distance;
				}
			}
		}
	}

	void ShowPlatformIndicator(bool show) {
		if (show != showingIndicator) {
			nextPlatformArrow.enabled = show;
			nextPlatformDistance.enabled = show;
			showingIndicator = show;
			// Distances are never negative, so -1 forces the next shown frame to rewrite the
			// label.
			oldDistance = -1;
		}
	}
}
