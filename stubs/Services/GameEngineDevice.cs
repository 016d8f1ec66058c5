// Stand-in for the device information service: this machine is not an Android TV.
using UnityEngine;

public class GameEngineDevice : MonoBehaviour
{
	public bool IsAndroidTV()
	{
		return false;
	}
}
