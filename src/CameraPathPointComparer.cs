/*
 * Sorts path points by world height, lowest first, which sets the order CameraScript visits them
 * in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraPathPointComparer : IComparer<CameraPathPoint> {

	public int Compare(CameraPathPoint p1, CameraPathPoint p2){
		if (p1.transform.position.y == p2.transform.position.y){
			return 0;
		}

		return p1.transform.position.y > p2.transform.position.y ? 1 : -1;
	}
}
