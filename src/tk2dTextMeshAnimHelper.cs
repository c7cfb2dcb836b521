/*
 * Exposes a serialized color and pushes it into the sibling tk2dTextMesh, committing the mesh so
 * the change shows. Update compares the color with the last applied value, so a value written
 * straight to the serialized field is applied on the next frame, also in edit mode. Setting
 * through the property applies it at once, but only after Awake has found the text mesh.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dTextMesh))]
[ExecuteInEditMode]
public class tk2dTextMeshAnimHelper : MonoBehaviour
{
  private tk2dTextMesh textMesh = null;

  [HideInInspector]
  [SerializeField] private Color _color;
  private Color _previousColor;

  [ExposeProperty]
  public Color color
  {
    get { return _color; }
    set
    {
      _color = value;
      _previousColor = _color;
      if (textMesh != null)
      {
        textMesh.color = _color;
        textMesh.Commit();
      }
    }
  }

  private void Update()
  {
    if (_previousColor != _color)
    {
      this.color = _color;
    }
  }

  void Awake ()
  {
    _previousColor = _color;
    textMesh       = gameObject.GetComponent<tk2dTextMesh>();
  }
}
