/*
 * Sets the camera viewport so the visible area keeps a 16:9 width-to-height ratio, centred
 * vertically.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraViewSetter : MonoBehaviour 
{
	
	void Awake ()
	{
		Camera cam = GetComponent<Camera>();
		cam.rect = new Rect(0f,(1f - HeightScale) / 2f,1f,HeightScale);
	}
	static float _HeightScale = 0;
	public static float HeightScale
	{
		get
		{
			// Computed once and cached. For example, a 1024x768 screen gives 0.5625 / 0.75 = 0.75,
			// so the rect is y 0.125 and height 0.75.
			if(_HeightScale == 0)
			{
				float screenWidth = Screen.width;
				float screenHeight = Screen.height;
				
				float screenRatio = screenHeight / screenWidth;
				
				float minRatio = 0.5625f;// 9/16
				
				_HeightScale = minRatio / screenRatio;
			}
			return _HeightScale;
		}

	}
}
