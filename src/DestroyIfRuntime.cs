/*
 * Removes its game object as soon as it wakes, except when running inside the editor.
 */
using UnityEngine;

public class DestroyIfRuntime : MonoBehaviour {
	void Awake () {
		if (!Application.isEditor) {
			DestroyImmediate(gameObject);
		}
	}
}
