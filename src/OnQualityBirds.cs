/*
 * Shrinks the bird flock's child count by a factor chosen for the current quality level.
 */
using UnityEngine;

public class OnQualityBirds : GameEngineOnQuality {
	public FlockController flockController;

	public float qualityFactorHigh = 1.0f;
	public float qualityFactorMedium = 0.5f;
	public float qualityFactorLow = 0.3f;

	public override void OnQuality(GameEngineQuality.QualityLevel qualityLevel) {
		switch (qualityLevel) {
		case GameEngineQuality.QualityLevel.Low:
			// The cast drops the fraction and the factor multiplies the current amount, so
			// repeated calls compound: 100 at Low becomes 30, then 9.
			flockController._childAmount = (int)(flockController._childAmount * qualityFactorLow);
			break;
		case GameEngineQuality.QualityLevel.Medium:
			flockController._childAmount = (int)(flockController._childAmount * qualityFactorMedium);
			break;
		case GameEngineQuality.QualityLevel.High:
			flockController._childAmount = (int)(flockController._childAmount * qualityFactorHigh);
			break;
		}
	}
}
