/*
 * Emits Glitter particles from a fixed pool of 50 instances parented under this object. Start
 * fills the pool, then deactivates it through Reset. Update turns elapsed time into 0.01-second
 * ticks; each tick has a percentage chance to take the next pooled glitter, reactivate it and
 * launch it across this object's scaled rect width from its top edge height.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GlitterManager : MonoBehaviour {
	private const int MAX_CNT_GLITTER = 50;
	private const int STD_GLITTER_CHANCE = 4;

	public GameObject prefabGlitter;
	ArrayList glitters = new ArrayList(MAX_CNT_GLITTER);

	public bool isEmitting = false;

	private int glitterChance = 10;
	private int lastActivatedIndex = 0;
	private float collectedDeltaTime = 0.0f;
	private float activationDelta = 0.01f;

	void Start () {
		this.isEmitting = true;
		this.collectedDeltaTime = 0.0f;
		InitGlitters ();

		this.Reset ();
	}
	
	// Update is called once per frame
	void Update () {
		if (this.isEmitting) {
			this.collectedDeltaTime += Time.deltaTime;

			// Elapsed time is spent in whole ticks and the remainder carries over: 0.033 s gives 3
			// ticks and leaves about 0.003 s for the next frame.
			int iterNum = (int)(this.collectedDeltaTime / this.activationDelta);

			for (int i = 0; i < iterNum; i++) {
				if (Random.Range(0, 100) < this.glitterChance) {
					GameObject glitterObject = this.GetInactiveGlitter();
					if (glitterObject != null) {
						glitterObject.SetActive(true);
						Glitter glitter = glitterObject.GetComponent<Glitter>();
						RectTransform rectTransform = base.gameObject.GetComponent<RectTransform>();

						// Reparenting and moving to the first sibling puts the glitter first in
						// draw order under this object, behind its other children.
						glitterObject.transform.SetParent(null);
						glitterObject.transform.SetParent(this.gameObject.transform);
						glitterObject.transform.SetAsFirstSibling();
						
						glitter.Activate(0.0f, rectTransform.rect.width * transform.localScale.x, rectTransform.rect.height * transform.localScale.y, -50.0f);
					}
				}

				this.collectedDeltaTime = this.collectedDeltaTime - this.activationDelta;
			}
		}
	}

	GameObject GetInactiveGlitter() {
		// Round-robin: only the next slot is inspected, so if it is still active this tick spawns
		// nothing rather than searching further.
		lastActivatedIndex++;
		if (lastActivatedIndex >= MAX_CNT_GLITTER) {
			lastActivatedIndex = 0;
		}
		GameObject glitterObject = (GameObject)glitters[lastActivatedIndex];
		if (glitterObject != null && !glitterObject.activeSelf) {
			return glitterObject;
		}
		return null;
	}

	void InitGlitters() {
		for (int i = 0; i < MAX_CNT_GLITTER; i++) {
			GameObject glitterObject = Instantiate(prefabGlitter);
			glitters.Add(glitterObject);
			glitterObject.transform.SetParent(this.gameObject.transform);
		}
	}

	
	/// <summary>
	/// Also runs when Unity resets the component in the editor, before the pool is filled.
	/// </summary>
	void Reset() {
		this.DeactivateAllGlitter ();
		
		this.isEmitting = true;
	}
	
	void DeactivateAllGlitter(){
		for (int i = 0; i < glitters.Count; i++) {
			GameObject g = (GameObject)glitters[i];
			g.SetActive(false);
		}
	}
}
