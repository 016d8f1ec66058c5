/*
 * Drives a landing platform: a vertical beam marking it, a pulsing landing-area material before
 * touchdown, and a landing sequence afterwards. Because of ExecuteInEditMode, Awake and Update
 * also run in the editor, where the beam is sized but left active. Landed freezes the planes'
 * texture scroll, sends the beam upward and, on intermediate platforms, shows the remaining time;
 * FadeOut then fades the text and plane before Disable switches the object off.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LandingPlatform : MonoBehaviour
{
    public GameObject beamGameObject;
    public GameObject debugObjectCircle;
    public GameObject debugObjectRect;
    public bool isIntermediate;
    public PlatformDirection direction;
    public bool isTouched;
    public bool skipWalkBack;

    public Material materialLandingArea;
    public MeshRenderer planeLeft;
    public MeshRenderer planeRight;
    public MeshRenderer beamMeshRenderer;
    public TMPro.TextMeshPro textTime;

    public bool landed;
    public bool fadeOut;

    public LayerMask beamInterceptLayerMask;

    public Vector3 worldScale = new Vector3(1f, 100f, 1f);

    private float beamLength = 500f;

    public float alphaAnimateRange = 0.5f;
    public float alphaAnimateMin = 0.5f;
    public float alphaAnimateSpeed = 1f;

    private void Awake()
    {
        if (Application.isPlaying)
        {
            // Beams start hidden only in play mode; Activate turns them on later.
            this.Activate(false);
        }

        this.textTime.gameObject.SetActive(false);

        this.Scale();
    }

    private void Update()
    {
        if (this.landed)
        {
            if (this.fadeOut)
            {
                // Text alpha falls by one per second, so it is gone about a second after FadeOut.
                this.textTime.alpha -= Time.deltaTime;
            }
        }
        else
        {
            Color newColor = this.materialLandingArea.color;

            // PingPong swings alpha between alphaAnimateMin and min plus range, 0.5 to 1.0 by
            // default.
            newColor.a = Mathf.PingPong(Time.time * this.alphaAnimateSpeed, this.alphaAnimateRange) + this.alphaAnimateMin;

            this.materialLandingArea.color = newColor;
        }
    }

    void Scale()
    {
        this.beamLength = 500f;

        RaycastHit hit;
        // The beam reaches up 500 units or stops at the first non-trigger collider on
        // beamInterceptLayerMask.
        if (Physics.Raycast(this.beamGameObject.transform.position, Vector3.up, out hit, this.beamLength, this.beamInterceptLayerMask, QueryTriggerInteraction.Ignore))
        {
            this.beamLength = hit.point.y - this.beamGameObject.transform.position.y;
        }

        // Dividing by the platform's own scale cancels it for the child beam. Example: platform
        // scale (2, 1, 2) and a hit 120 units up give a beam scale of (0.5, 120, 0.5).
        this.beamGameObject.transform.localScale = new Vector3(1 / transform.localScale.x, 1 / transform.localScale.y * this.beamLength, 1 / transform.localScale.z);

        this.textTime.gameObject.transform.localScale = new Vector3(1 / transform.localScale.x, 1 / transform.localScale.y, 1 / transform.localScale.z);
    }

    public void Restart()
    {
        isTouched = false;
    }

    public float GetHorizontalExtent()
    {
        return planeLeft.bounds.size.x + planeRight.bounds.size.x;
    }

    public float GetWorldPositionX()
    {
        return gameObject.transform.position.x;
    }

    public void Activate(bool activate = true)
    {
        this.beamGameObject.SetActive(activate);
    }

    public void Landed()
    {
        this.landed = true;

        Vector2 scrollSpeed = this.planeLeft.material.GetVector("_V_VC_MainTex_Scroll");
        // The offset is computed from the old scroll speed and the time since level load, then set
        // as a fixed offset once scrolling is zeroed.
        Vector2 textureOffset = new Vector2(scrollSpeed.x * Time.timeSinceLevelLoad / 20, 0f);

        this.planeLeft.material = this.materialLandingArea;
        // The right plane shares the left plane's material, so the offset and scroll changes apply
        // to both.
        this.planeRight.sharedMaterial = this.planeLeft.material;
        this.planeLeft.material.mainTextureOffset = textureOffset;
        this.planeLeft.material.SetVector("_V_VC_MainTex_Scroll", Vector2.zero);

        iTween.MoveBy(this.beamGameObject, new Vector3(0f, 100f, 0f), 100f);

        if (this.isIntermediate)
        {
            this.Invoke("FadeOut", 1f);
            this.textTime.gameObject.SetActive(true);
            // The remaining time is shown with two decimals.
            this.textTime.text = Global.global.hud.timeIndicator.timeLeft.ToString("n2");
        }
    }

    public void FadeOut()
    {
        this.fadeOut = true;

        iTween.FadeTo(this.planeLeft.gameObject, 0f, 1f);
        this.Invoke("Disable", 1.5f);
    }

    public void Disable()
    {
        this.gameObject.SetActive(false);
    }
}
