// Stand-in for the flocking asset's controller: only the number of birds, which the quality setting scales.
using UnityEngine;

public class FlockController : MonoBehaviour
{
	public int _childAmount;
}
