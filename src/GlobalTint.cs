/*
 * Applies one tint colour to this object's SpriteRenderer or tk2dTextMesh and, recursively, to
 * every descendant. For each descendant it remembers an original colour and writes original plus
 * tint minus one on each channel, so a white tint leaves descendants unchanged. A descendant whose
 * resulting alpha is zero or below is deactivated. Update re-applies the tint whenever the
 * serialized value differs from the last applied one, which catches edits made without going
 * through the property.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalTint : MonoBehaviour
{
	Dictionary<GameObject, Color> childrenOriginalColor = new Dictionary<GameObject, Color>();
	Dictionary<GameObject, Color> childrenUpdatedColor = new Dictionary<GameObject, Color>();

	/// <summary>
	/// Holds the last applied tint. Awake resets it to clear, so the first real tint always counts
	/// as a change and is applied.
	/// </summary>
	Color _previousTint = Color.clear;
	[HideInInspector] [SerializeField]
	Color _tint = Color.white;
	[ExposeProperty]
	public Color tint
	{	
		get { return _tint; }
		set
		{
			if(!_previousTint.Equals(value))
			{
				_tint = value;
				_previousTint = _tint;
				// Outside play mode, or while the object is inactive, only the stored value
				// changes; OnEnable applies it later.
				if(Application.isPlaying && gameObject.activeInHierarchy)
					UpdateTint();
			}
		}
	}
	
	void Awake()
	{
		childrenOriginalColor.Clear();
		childrenUpdatedColor.Clear();
		_previousTint = Color.clear;
	}

	void OnEnable()
	{
		UpdateTint();
	}
	
	Color GetChildColor(GameObject child)
	{
		if(child.GetComponent<SpriteRenderer>() != null)
		{
			return child.GetComponent<SpriteRenderer>().color;
		}
		else if (child.GetComponent<tk2dTextMesh>() != null)
		{
			return child.GetComponent<tk2dTextMesh>().color;
		}
		// An object with neither renderer counts as white, so white is stored as its original
		// colour.
		return Color.white;
	}
	
	void SaveChildColor(GameObject child)
	{
		if( !childrenOriginalColor.ContainsKey(child) )
		{
			childrenOriginalColor.Add(child, GetChildColor(child));
			childrenUpdatedColor.Add(child, GetChildColor(child));
		}
		else
		{
			Color originalColor = childrenOriginalColor[child];
			Color updatedColor  = childrenUpdatedColor[child];
			Color newColor      = GetChildColor(child);
			// A colour that matches neither the recorded original nor the last value written here
			// was set elsewhere, so it becomes the new original to tint from.
			if(newColor != updatedColor && newColor != originalColor)
			{
				childrenOriginalColor[child] = newColor;
			}
		}
	}

	public void UpdateTint()
	{
		if(GetComponent<SpriteRenderer>() != null)
		{
			GetComponent<SpriteRenderer>().color = _tint;
		}
		if (GetComponent<tk2dTextMesh>() != null)
		{
			GetComponent<tk2dTextMesh>().color = _tint;
		}
		
		PropagateTintToChildren(transform, _tint);
	}
	
	void SetChildColor(GameObject child, Color color)
	{
		Color orignalColor = childrenOriginalColor[child];
		// Example: original (1, 0.5, 0.5, 1) with tint (0.5, 1, 1, 0.8) gives (0.5, 0.5, 0.5,
		// 0.8).
		Color updatedColor = new Color(orignalColor.r + color.r - 1, orignalColor.g + color.g - 1, orignalColor.b + color.b - 1, orignalColor.a + color.a - 1);
		childrenUpdatedColor[child] = updatedColor;
		// A child whose alpha falls to zero or below is hidden by deactivating it, not just by
		// making it transparent.
		child.SetActive(updatedColor.a > 0);
		if(child.GetComponent<SpriteRenderer>() != null)
		{
			child.GetComponent<SpriteRenderer>().color = updatedColor;
		}
		if (child.GetComponent<tk2dTextMesh>() != null)
		{
			child.GetComponent<tk2dTextMesh>().color = updatedColor;
		}
	}
	
	void PropagateTintToChildren(Transform parent, Color newTint)
	{
		// For all direct children in parent
		for(int i = 0; i < parent.childCount; i++)
		{
			GameObject child = parent.GetChild(i).gameObject;
			
			SaveChildColor(child);
			
			SetChildColor(child, newTint);
			
			PropagateTintToChildren(child.transform, newTint);
		}
	}
	
	void Update()
	{
		if(_previousTint != _tint)
			tint = _tint;
	}

}
