/*
 * Adapts the layout to the screen's width-to-height ratio each time it is enabled, in the editor
 * too because of ExecuteInEditMode. Very tall screens shift the offset transform. The ratio is
 * clamped to smallScreenRatioBounds and mapped to the range 0 to 1, which then drives the camera's
 * pixels per meter and the scales of two object lists.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode] 
public class ScreenAdjustment : MonoBehaviour {

	public Transform offset;
	public tk2dCamera camera;
	public float longScreenSceneOffset = 1.0f;
	public Vector2 smallScreenRatioBounds = new Vector2(0.65f,0.75f);
	public Vector2 pixelsPerMeterBounds = new Vector2(100.0f, 150.0f);
	public Vector2 scalingXPerRatio = new Vector2(1.0f, 1.35f);
	public Vector2 scalingPerRatio = new Vector2(1.0f, 1.10f);
	public List<Transform> objectsToScale = new List<Transform>();
	public List<Transform> objectsToScaleX = new List<Transform>();

	void OnEnable () {
		UpdateScreenAdjustement ();
	}

	private void UpdateScreenAdjustement () {
		float screenRatio = (float)Screen.width / (float)Screen.height;

		if(offset != null) {
			// Uses the unclamped ratio: 1080x2340 is about 0.46, below 0.55, so the offset
			// applies, while 1080x1920 is 0.5625 and does not.
			offset.localPosition = new Vector3(0, screenRatio < 0.55f ? longScreenSceneOffset : 0, 0);
		}

		// The objects are scaled only when a camera is assigned.
		if(camera != null) {
			screenRatio = Mathf.Clamp(screenRatio, smallScreenRatioBounds.x, smallScreenRatioBounds.y);
			// With the default bounds, a ratio of 0.7 gives (0.7-0.65)/0.1 = 0.5, so 125 pixels
			// per meter, a scale of 1.05 and an X scale of 1.175.
			float ratioAdjust = (screenRatio - smallScreenRatioBounds.x) / (smallScreenRatioBounds.y - smallScreenRatioBounds.x);

			camera.CameraSettings.orthographicPixelsPerMeter = Mathf.Lerp(pixelsPerMeterBounds.x, pixelsPerMeterBounds.y, ratioAdjust);

			for (int i=0; i<objectsToScale.Count; i++) {
				// Overwrites any existing scale instead of multiplying it.
				objectsToScale[i].localScale = Vector3.one * Mathf.Lerp(scalingPerRatio.x, scalingPerRatio.y, ratioAdjust);
			}

			for (int j=0; j<objectsToScaleX.Count; j++) {
				// Only X varies; Y and Z are reset to 1.
				objectsToScaleX[j].localScale = new Vector3(Mathf.Lerp(scalingXPerRatio.x, scalingXPerRatio.y, ratioAdjust), 1f, 1f);
			}
		}
	}
}
