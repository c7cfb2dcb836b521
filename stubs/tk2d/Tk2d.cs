// Stand-in for the 2D Toolkit renderer plug-in (tk2d): sprites keep the name of the sprite set, text meshes their text,
// colour and order; tk2dCamera holds the pixels per meter that its Camera's view follows.
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
}

public class tk2dBaseSprite : MonoBehaviour
{
	public tk2dSpriteDefinition CurrentSprite;
	public Color color = Color.white;
	public int SortingOrder;

	public bool SetSprite(string spriteName)
	{
		CurrentSprite = new tk2dSpriteDefinition { name = spriteName };
		return true;
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public int SortingOrder;
	public int wordWrapWidth;

	// The mesh is rebuilt from the values set: nothing to draw here.
	public void Commit()
	{
	}
}

public class tk2dCameraSettings
{
	public float orthographicPixelsPerMeter = 100f;
}

public class tk2dCamera : MonoBehaviour
{
	public tk2dCameraSettings CameraSettings = new tk2dCameraSettings();

	public Camera ScreenCamera { get { return GetComponent<Camera>(); } }
}
