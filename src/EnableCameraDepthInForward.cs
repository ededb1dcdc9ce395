using UnityEngine;

[RequireComponent(typeof (Camera))]  // force camera component to be in game object
public class EnableCameraDepthInForward : MonoBehaviour
{
	
	void Start()
	{
        Set();
    }
	
	/// <summary>
	/// Only fills in Depth when no mode is set, so an existing depth texture mode is kept.
	/// </summary>
	void Set()
	{
		//Force depth buffer in forward mode.
		if (GetComponent<Camera>().depthTextureMode == DepthTextureMode.None) GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
	}
}
