/*
 * Sizes this object to four camera widths by one camera height in Awake, and passes the single
 * camera width and the camera height to the background material's shader properties.
 */
using Pelnelin;
using UnityEngine;

public class Background : MonoBehaviour {
    public Material backgroundMaterial;
	private void Awake()
	{
		var camWidth = UnitySingleton<SlideCamera>.Instance.CameraWidth * 4;
		var camHeight = UnitySingleton<SlideCamera>.Instance.CameraHeight;
		transform.localScale = new Vector3(camWidth, camHeight, 1);
		backgroundMaterial.SetFloat("_CameraHeight", camHeight);
		backgroundMaterial.SetFloat("_CameraWidth", UnitySingleton<SlideCamera>.Instance.CameraWidth);
		
	}
}
