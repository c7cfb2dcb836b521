/*
 * Overlays an IMGUI text field on a tk2d text mesh so the user can type into it. Each OnGUI pass
 * rescales the GUI to the current screen and camera, rebuilds the style and places the field over
 * the mesh's wrap box. It then draws the field and copies its text into the mesh, raising
 * onUserChangeText only when the text changed. The saved GUI.matrix is restored at the end of the
 * pass. In the editor, a red gizmo shows the same box.
 */
using UnityEngine;
using System;

[ExecuteInEditMode()]
public class TextArea : MonoBehaviour {
	
	public tk2dCamera camera;
	public tk2dTextMesh textMesh;
	public Rect guiRect;
	public string content;
	public Font font;
	public Action<string> onUserChangeText = null;
	
	public float baseWidth = 1080f;
	public float baseHeight = 1920f;
	public int basePixelPerMeter = 200;
	/// <summary>
	/// Y in pixels
	/// </summary>
	public int textAreaHeight = 100;
	public float guiScale = 1f;
	public int fontSize = 10;
	
	private Vector3 screenScale = Vector3.zero;
	private Matrix4x4 guiMatrix;
	private GUIStyle guiStyle;

	void OnEnable(){
		CalculateScreenScale ();
	}

	void CalculateScreenScale (){
		screenScale = Vector3.zero;
		// Width ratio times pixels-per-meter ratio, e.g. a 540 px screen gives 540/1080 = 0.5, and
		// a camera at 200 against the base 200 gives 1, so the scale is 0.5 before guiScale.
		screenScale.x = Screen.width / baseWidth * (camera.CameraSettings.orthographicPixelsPerMeter / basePixelPerMeter);
		screenScale.y = screenScale.x;
		screenScale.z = 1;
		// Apply gui scale
		screenScale *= guiScale;
	}

	void InitGUIStyle (){
		GUI.skin.settings.cursorColor = Color.black;
		guiStyle = new GUIStyle (GUI.skin.textArea);
		guiStyle.normal.background = null;
		guiStyle.active.background = null;
		guiStyle.onHover.background = null;
		guiStyle.hover.background = null;
		guiStyle.onFocused.background = null;
		guiStyle.focused.background = null;
		guiStyle.font = font;
		guiStyle.normal.textColor = textMesh.color;
	}

	void UpdateGUIScale (){
		// The current matrix is saved here so RestoreGUIScale can put it back; the two calls must
		// stay paired within one OnGUI.
		guiMatrix = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, screenScale);
	}

	void RestoreGUIScale (){
		GUI.matrix = guiMatrix;
	}

	void OnGUI (){
		
		CalculateScreenScale ();
		
		InitGUIStyle ();
		
		UpdateGUIScale ();
		
		Vector3 v1 = camera.ScreenCamera.WorldToViewportPoint (textMesh.transform.position);
		// The far corner sits wordWrapWidth/100 to the right of and textAreaHeight/100 above the
		// mesh origin, in world units.
		Vector3 v2 = camera.ScreenCamera.WorldToViewportPoint (textMesh.transform.position + new Vector3 (textMesh.wordWrapWidth / 100f, textAreaHeight / 100f, 0));
		
		// Viewport values become screen pixels and are then divided by the scale, because
		// GUI.matrix scales them again when drawing; Y is flipped since GUI's origin is top-left.
		guiRect.x = v1.x * Screen.width / screenScale.y;
		guiRect.y = (1 - v1.y) * Screen.height / screenScale.y;
		guiRect.width = (v2.x - v1.x) * Screen.width / screenScale.y;
		guiRect.height = (v2.y - v1.y) * Screen.height / screenScale.y;
		
		GUI.SetNextControlName ("TextAreaContent");
		string previous = content;
		content = GUI.TextField (guiRect, content, guiStyle);
		
		// Raise content changed
		if (previous != content) {
			if (onUserChangeText != null) {
				onUserChangeText (content);
			}
		}
		
		// Focus is forced on every pass, so the field keeps keyboard input.
		GUI.FocusControl ("TextAreaContent");
		textMesh.text = content;
		
		RestoreGUIScale ();
	}

	void OnDrawGizmosSelected (){
		Gizmos.color = Color.red;
		
		Vector3 worldSize = new Vector3 (textMesh.wordWrapWidth / 100f, textAreaHeight / 100f, 0);
		// The box centre is offset half a width right and half a height down from the mesh origin.
		Gizmos.DrawWireCube (new Vector3 (textMesh.transform.position.x + worldSize.x / 2f, textMesh.transform.position.y - worldSize.y / 2f, 0), worldSize);
	}
}
