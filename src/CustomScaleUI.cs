/*
 * Sets the CanvasScaler's width/height match once at Start from the aspect ratio: height/width
 * above 1.4 (for example 1920/1080 ≈ 1.78) gives 0.1, otherwise 0.
 */
using UnityEngine;
using UnityEngine.UI;
public class CustomScaleUI : MonoBehaviour
{

	void Start()
	{
		CanvasScaler scaler = GetComponent<CanvasScaler>();
		if (GetRatio() > 1.4)
		{
			if (scaler != null)
				scaler.matchWidthOrHeight = 0.1f;
		}else{
			if (scaler != null)
				scaler.matchWidthOrHeight = 0f;
		}
	}


	public float GetRatio()
	{
		float height = Screen.height;
		float width = Screen.width;
		return height / width;
	}
}
