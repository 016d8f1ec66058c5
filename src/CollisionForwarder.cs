/*
 * Passes this object's collisions to OnChildCollision handlers on itself and its parent objects.
 */
using UnityEngine;
 
public class CollisionForwarder : MonoBehaviour {
    void OnCollisionEnter (Collision collision) {
		gameObject.SendMessageUpwards ("OnChildCollision", collision);
    }
}
