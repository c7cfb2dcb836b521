/*
 * Each time it is enabled, replaces its SpriteRenderer's sprite with an image decoded from the
 * bytes of a TextAsset loaded from Resources at imagePath. Init records the original sprite and
 * scale once, so every load is scaled relative to them. The previous generated sprite and texture
 * are destroyed before new ones are made.
 */
using UnityEngine;
using System.IO;

public class SpriteJPG : MonoBehaviour {
	public string imagePath = "JPG/";

	private SpriteRenderer spriteRenderer;
	private Texture2D imageTexture;

	public Sprite baseSprite;
	public Vector3 baseScale;
	
	// Use this for initialization
	void Awake () {
		Init ();
	}

	void Init () {
		// Awake and every load call this, but the originals are captured only the first time a
		// renderer is found.
		if(spriteRenderer == null) {
			spriteRenderer = gameObject.GetComponent<SpriteRenderer> ();

			if(spriteRenderer != null) {
				baseSprite = spriteRenderer.sprite;
				baseScale = transform.localScale;
			}
		}
	}
	
	void OnEnable () {
		LoadImage ();
	}
	
	void LoadImage() {
		Init ();
		if(spriteRenderer != null) {
			TextAsset textAsset = Resources.Load (GetFullImagePath (), typeof(TextAsset)) as TextAsset;
			if(textAsset != null) {
				Debug.Log ("File found!");
				// The original sprite is never destroyed, only sprites this script created.
				if(spriteRenderer.sprite != baseSprite) Destroy(spriteRenderer.sprite);
				Destroy(imageTexture);
				// The 10x10 size is only a placeholder, because LoadImage resizes the texture to
				// the image.
				imageTexture = new Texture2D(10,10);
				imageTexture.LoadImage (textAsset.bytes);
				
				// Keeps the on-screen width of the original: a base sprite 512 pixels wide and an
				// image 1024 pixels wide give a ratio of 0.5, which halves the scale.
				float ratio = baseSprite.rect.width / imageTexture.width;

				spriteRenderer.sprite = GenerateSpriteFromTexture(imageTexture);
				transform.localScale = baseScale * ratio;
			}
			else {
				Debug.Log ("File not found!");
			}
		}
	}
	
	string GetFullImagePath() {
		return imagePath;
	}
	
	Sprite GenerateSpriteFromTexture(Texture2D imageTexture) {
		return Sprite.Create(imageTexture, new Rect(0f, 0f, imageTexture.width, imageTexture.height), new Vector2(0.5f,0.5f));
	}
}
