/*
 * Spins the object around the world up axis at speed degrees per second while bobbing it up and
 * down from its starting height.
 */
using UnityEngine;

public class Flag : MonoBehaviour {

    public float animationHeight = 0.5f;
    public float speed = 360f;

    private float initialY;
    private float heightPingPong;

	void Start () {
        initialY = transform.position.y;
	}
	
	void Update () {                
        transform.RotateAround(transform.position, Vector3.up, speed * Time.deltaTime);
        heightPingPong = Mathf.PingPong(Time.time, animationHeight);
        var pos = transform.position;
        // PingPong moves between 0 and animationHeight. At 0.5, y swings between initialY + 0.25
        // and initialY + 0.75.
        pos.y = initialY + heightPingPong + (animationHeight * 0.5f);
        transform.position = pos;
	}
}
