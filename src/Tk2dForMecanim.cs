/*
 * Runs in the editor as well, letting a Mecanim-animated SpriteRenderer on the parent drive a tk2d
 * sprite on this object. When this object has a tk2dBaseSprite and a MeshRenderer and the parent
 * has a SpriteRenderer, activation hides the parent's renderer and shows the mesh. While active,
 * Update copies the parent's current sprite name into the tk2d sprite every frame. Activation and
 * deactivation do nothing unless all three components exist and the state actually changes.
 */
using UnityEngine;

// make this work in the editor so that we can create mecanim tk2d animations in the editor
[ExecuteInEditMode]
public class Tk2dForMecanim : MonoBehaviour 
{
	bool _useTk2dRenderer;
	public bool useTk2dRenderer
	{
		get{ return _useTk2dRenderer; }
		set
		{
			// The setter never writes the flag itself; ActivateTk2dRenderer and
			// DeactivateTk2dRenderer do, so the flag stays false when components are missing.
			if( value ) 
			{
				ActivateTk2dRenderer(); 
			}
			else
			{
				DeactivateTk2dRenderer();
			}
		}
	}
	
	tk2dBaseSprite baseSprite;
	MeshRenderer   meshRenderer;
	SpriteRenderer spriteRenderer;

	void Awake()
	{
		if(transform.parent != null)
			InitTk2dForMecanim();
	}
	
	void InitTk2dForMecanim()
	{
		baseSprite     = gameObject.GetComponent<tk2dBaseSprite>();
		meshRenderer   = gameObject.GetComponent<MeshRenderer>();

		if(HasParent())
			spriteRenderer = transform.parent.GetComponent<SpriteRenderer>();
	
		if(CanUseTk2dRenderer())
			useTk2dRenderer = true;
	}
	
	bool HasParent()
	{
		return transform.parent != null;
	}
	
	bool CanUseTk2dRenderer()
	{
		return baseSprite != null && meshRenderer != null && spriteRenderer != null;
	}
	
	bool Tk2dRendererActivated()
	{
		return _useTk2dRenderer && CanUseTk2dRenderer();
	}
	
	void Update()
	{
		if(useTk2dRenderer)
			UpdateSpriteToMatchParentSpriteName();
	}
	
	void UpdateSpriteToMatchParentSpriteName()
	{
		if(transform.parent != null)
		{
			// Looks the renderer up again each frame instead of using the cached field, so it
			// always reads the parent's current SpriteRenderer.
			SpriteRenderer spriteRenderer = transform.parent.GetComponent<SpriteRenderer>();
			if( spriteRenderer != null )
			{
				SetSpriteByName(spriteRenderer.sprite.name);
			}
		}		
	}
	
	public void ActivateTk2dRenderer()
	{
		if(_useTk2dRenderer == false && CanUseTk2dRenderer())
		{
			meshRenderer.enabled   = true;
			spriteRenderer.enabled = false;
			_useTk2dRenderer       = true;
		}
	}

	public void DeactivateTk2dRenderer()
	{
		if(_useTk2dRenderer && CanUseTk2dRenderer())
		{
			meshRenderer.enabled   = false;
			spriteRenderer.enabled = true;
			_useTk2dRenderer       = false;
		}
	}
	
	public void SetSpriteByName(string spriteName)
	{
		// A null name or a missing tk2d sprite is ignored.
		if(baseSprite != null && spriteName != null)
			baseSprite.SetSprite(spriteName);
	}
}
