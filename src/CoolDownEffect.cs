/*
 * Draws a radial cooldown sweep on an icon by copying its sprite's texture into a writable one on
 * enable and rebuilding every pixel whenever progress changes. The sweep starts straight up and
 * runs clockwise. Pixels whose angle from the centre is below progress×360 get the overlay colour
 * and the rest get the underlay, while at progress 1 the whole icon gets the normal tint.
 * Disabling destroys the copy and restores the original sprite.
 */
using UnityEngine;

public class CoolDownEffect : MonoBehaviour {
	public Color normalColor;
	public Color underlayColor;
	public Color overlayColor;

	Texture2D cooldownTexture; 
	Sprite originalSprite;
	SpriteRenderer spriteRenderer;
	float _progress = 0;

	// Use this for initialization
	void OnEnable () {
		spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		originalSprite = spriteRenderer.sprite;
		cooldownTexture = new Texture2D(originalSprite.texture.width, originalSprite.texture.height, TextureFormat.ARGB32, false);
		cooldownTexture.filterMode = FilterMode.Point;
		cooldownTexture.SetPixels32(originalSprite.texture.GetPixels32());
		cooldownTexture.Apply();
		spriteRenderer.sprite = Sprite.Create(cooldownTexture, spriteRenderer.sprite.rect, new Vector2(.5f, .5f));
		// Draws the full normally tinted icon on the fresh copy.
		_progress = 1;
		ApplyCoolDownEffect();
	}

	void OnDisable() {
		Destroy(spriteRenderer.sprite);
		Destroy(cooldownTexture);
		spriteRenderer.sprite = originalSprite;
	}

	Color PixelTint(Color pixColor, Color tint) {
		// Subtracts each channel's distance from 1, so white leaves a pixel unchanged and a tint
		// green of 0.5 lowers green by 0.5.
		return new Color(pixColor.r-(1f-tint.r), pixColor.g-(1f-tint.g), pixColor.b-(1f-tint.b), pixColor.a-(1f-tint.a));
	}

	Color PixelLight(Color pixColor, Color tint) {
		// Shifts the colour channels by tint minus 0.5, so mid-grey leaves them unchanged, and
		// raises alpha by 1 minus the tint alpha.
		return new Color(pixColor.r+(tint.r-0.5f), pixColor.g+(tint.g-0.5f), pixColor.b+(tint.b-0.5f), pixColor.a + (1f-tint.a));
	}

	void ApplyCoolDownEffect() {
	    // Restarting from the source pixels keeps effects from stacking across redraws.
	    cooldownTexture.SetPixels32(originalSprite.texture.GetPixels32());

		Vector2 center = new Vector2(Mathf.Ceil(cooldownTexture.width/2), Mathf.Ceil(cooldownTexture.height/2));
		float angle;
		Color pixeColor;
		
		for(int j=0; j<cooldownTexture.height; j++) {
			for(int i=0; i<cooldownTexture.width; i++) {
				
				angle = Mathf.Atan2(i-center.x, j-center.y) * Mathf.Rad2Deg; 
				
				if(angle<0) {
					angle+=360;
				}

				pixeColor = cooldownTexture.GetPixel(i, j);
				
				if(angle>=progress*360) {
					pixeColor = PixelLight(pixeColor, underlayColor);
				} else {
					if(progress<1) {
						pixeColor = PixelLight(pixeColor, overlayColor);
					} else {
						pixeColor = PixelTint(pixeColor, normalColor);
					}
				}
				
				cooldownTexture.SetPixel(i, j, pixeColor);
			}
		}
        cooldownTexture.Apply();
    }

	public float progress {
		get {
			return _progress;
		}
		
		set {
			// Redraws the whole texture only when the value changes, which during a cooldown
			// happens every frame.
			if(value!=_progress) {
				_progress = value;
		
				ApplyCoolDownEffect();
			}
		}
	}
}
