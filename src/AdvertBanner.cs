/*
 * Cycles a mesh material through a grid of rows × columns tiles by moving its texture offset.
 * Start takes the shared material, shows tile 0 and calls Scroll every timeBetweenScroll seconds.
 * Scroll steps to the next tile and wraps to tile 0 after the last one.
 */
using UnityEngine;

public class AdvertBanner : MonoBehaviour {
	
	public float timeBetweenScroll = 3;
	public float scrollTime = 1;
	
	public int materialIndex = 0;
	public int rows;
	public int columns;
	
	public bool scroll = false;
	public Material material;
	
	public float offsetY;
	
	public bool scrollDown;
	
	int parts;
	int currentPart;
	
	void Start() {
		offsetY = 0;
		// This is the shared material, so changing its offset also changes every renderer that
		// uses it.
		material = GetComponent<MeshRenderer>().sharedMaterials[materialIndex];
		
		scrollDown = true;
		
		parts = rows * columns;
		ShowPart(0);
		
		InvokeRepeating("Scroll", timeBetweenScroll, timeBetweenScroll);
	}
	
	public void Scroll() {
		int nextPart = currentPart + 1;
		if (nextPart >= parts) {
			nextPart = 0;
		}
		
		ShowPart(nextPart);
	}
	
	public void ShowPart(int part) {
		currentPart = part;
		// Tiles are numbered row by row; with 3 columns, part 5 gives row 1, column 2, and the
		// offset (2/3, 1/rows).
		int row = part / columns;
		int column = part % columns;
		ShowColumnAndRow(column, row);
	}
	
	public void ShowColumnAndRow(int column, int row) {
		material.mainTextureOffset = new Vector2((1.0f / columns) * column, (1.0f / rows) * row);
	}
	
	public void Update() {
	}
}
