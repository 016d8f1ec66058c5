/*
 * A reward item describing a parachute: preview sprite, texture, prefab and rope anchor vertex
 * indices.
 */
using UnityEngine;

[System.Serializable]
public class ParachuteDefinition : RewardItem {
	public Sprite previewSprite;
	public Texture texture;
	public GameObject parachutePrefab;
	public int[] ropeAnchorVertexIndex;
}
