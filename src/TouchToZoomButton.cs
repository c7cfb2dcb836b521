/*
 * Moves an object between its resting transform and a zoomed pose on touch, fading companion
 * objects in or out over the same animation. StartZoomIn saves the current local transform, swaps
 * the enabled state of two collider lists and starts ProcessZoom. ProcessZoom lerps position,
 * rotation and scale along curve over duration and passes each curved value to UpdateObjects.
 * StartZoomOut replays the path back to the saved transform. Colors and sorting orders cached in
 * Awake are the fade endpoints, and fade-in objects are raised to destinationOrder while zoomed.
 * isZooming ignores touches until a run finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TouchToZoomButton : TouchButtonLogic
{
  public Menu menu;
  public GameObject objectToZoom;
  public BoxCollider2D[] collidersToDisable;
  public BoxCollider2D[] collidersToEnable;
  public AnimationCurve curve;
  public bool disableTouch;

  public float duration = 0.5f;
  public List<GameObject> objectsToFadeIn = new List<GameObject>();
  public List<GameObject> objectsToFadeOut = new List<GameObject>();
  /// <summary>
  /// Filled once in Awake with each object's color at that moment. Fades lerp between this value
  /// and clear.
  /// </summary>
  public Dictionary<GameObject, Color> objectsColors = new Dictionary<GameObject, Color>();
  public Dictionary<GameObject, int> objectsOrder = new Dictionary<GameObject, int>();
  public int destinationOrder = 2;
  public Vector3 zoomPosition    = new Vector3 (0, 0, 0);
  public Vector3 zoomRotation    = new Vector3 (0, 0, 0);
  public Vector3 zoomScale       = new Vector3 (1, 1, 1);
  private Vector3 previousPosition = new Vector3 (0, 0, 0);
  private Vector3 previousRotation = new Vector3 (0, 0, 0);
  private Vector3 previousScale = new Vector3 (1, 1, 1);
  private bool zoomIn = false;
  private bool isZooming = false;

  void Awake ()
  {
    if (objectToZoom == null)
    {
      objectToZoom = gameObject;
    }
    AddObjectsToList(objectsToFadeIn);
    AddObjectsToList(objectsToFadeOut);
    // With zoomIn still false, a value of 1 sets the fade-in objects to clear and the fade-out
    // objects to full color and active. This matches the zoomed-out state.
    UpdateObjects(1);
  }

  void AddObjectsToList (List<GameObject> objects)
  {
    foreach (GameObject currentObject in objects)
    {
      // Objects listed in both lists are cached once, since Dictionary.Add throws on a repeated
      // key.
      if (objectsColors.ContainsKey(currentObject))
      {
        continue;
      }
      // Only objects with a SpriteRenderer or tk2dTextMesh get entries, and UpdateObjects and
      // SortFadeInObjects look them up by key.
      if (currentObject.GetComponent<SpriteRenderer>())
      {
        objectsColors.Add (currentObject, currentObject.GetComponent<SpriteRenderer>().color);
        objectsOrder.Add(currentObject, currentObject.GetComponent<SpriteRenderer>().sortingOrder);
      }
      if (currentObject.GetComponent<tk2dTextMesh>())
      {
        objectsColors.Add (currentObject, currentObject.GetComponent<tk2dTextMesh>().color);
        objectsOrder.Add(currentObject, currentObject.GetComponent<tk2dTextMesh>().SortingOrder);
      }
    }
  }

  void SaveTransform ()
  {
    previousPosition = objectToZoom.transform.localPosition;
    previousRotation = objectToZoom.transform.localEulerAngles;
    previousScale = objectToZoom.transform.localScale;
  }

  public void StartZoomIn ()
  {
    if (menu != null)
    {
      menu.HideAllButtons();
    }
    // The transform is saved only on zoom in, so zoom out returns to the pose held just before the
    // last zoom in.
    SaveTransform();
    zoomIn = true;
    isZooming = true;
    if (collidersToDisable.Length > 0)
    {
      for (int i = 0; i < collidersToDisable.Length; i++)
      {
        collidersToDisable[i].enabled = false;
      }
    }
    if (collidersToEnable.Length > 0)
    {
      for (int i = 0; i < collidersToEnable.Length; i++)
      {
        collidersToEnable[i].enabled = true;
      }
    }
    // The own collider is enabled so the zoomed object can be touched to zoom out, even if an
    // earlier zoom out turned it off.
    GetComponent<BoxCollider2D>().enabled = true;
    // The rotation target is unwrapped for the shortest turn. From 350 to 10 degrees, DeltaAngle
    // gives 20, so the target is 370 and the object turns 20 degrees rather than 340.
    StartCoroutine (ProcessZoom(previousPosition, zoomPosition, previousRotation, GetShortestRotation(previousRotation, zoomRotation), previousScale, zoomScale, UpdateObjects));
  }
  public void StartZoomOut ()
  {
    if (menu != null)
    {
      menu.ShowButtons();
    }
    zoomIn = false;
    isZooming = true;
    if (collidersToDisable.Length > 0)
    {
      for (int i = 0; i < collidersToDisable.Length; i++)
      {
        collidersToDisable[i].enabled = true;
      }
    }
    if (collidersToEnable.Length > 0)
    {
      for (int i = 0; i < collidersToEnable.Length; i++)
      {
        collidersToEnable[i].enabled = false;
      }
    }
    if (disableTouch)
    {
      GetComponent<BoxCollider2D>().enabled = false;
    }
    // Zoom out starts from the same unwrapped angle, so it retraces the short path back to the
    // saved rotation.
    StartCoroutine (ProcessZoom(zoomPosition, previousPosition, GetShortestRotation(previousRotation, zoomRotation), previousRotation, zoomScale, previousScale, UpdateObjects));
  }

  void UpdateObjects (float curvedScale)
  {
    foreach (GameObject currentObject in objectsToFadeIn)
    {
      // Objects in both lists are skipped by both loops and keep their current color.
      if (objectsToFadeOut.Contains(currentObject))
      {
        continue;
      }
      Color color;
      if (zoomIn)
      {
        color = Color.Lerp(Color.clear,  objectsColors[currentObject], curvedScale);
      }
      else
      {
        color = Color.Lerp(objectsColors[currentObject], Color.clear,  curvedScale);
      }
      // Fade-in objects are switched on once the curve is above zero. After zoom out they are left
      // active but clear.
      if (currentObject.activeSelf == false && curvedScale > 0)
      {
        currentObject.SetActive (true);
      }
      if (currentObject.GetComponent<SpriteRenderer>())
      {
        currentObject.GetComponent<SpriteRenderer>().color = color;
      }
      if (currentObject.GetComponent<tk2dTextMesh>())
      {
        currentObject.GetComponent<tk2dTextMesh>().color = color;
      }
    }

    foreach (GameObject currentObject in objectsToFadeOut)
    {
      if (objectsToFadeIn.Contains (currentObject))
      {
        continue;
      }
      Color color;
      if (zoomIn)
      {
        color = Color.Lerp(objectsColors[currentObject], Color.clear, curvedScale);
      }
      else
      {
        color = Color.Lerp(Color.clear, objectsColors[currentObject], curvedScale);
      }
      // The active state follows the curve value, not the direction. An object is hidden only on
      // frames where the curve gives zero or less.
      currentObject.SetActive (curvedScale > 0);
      if (currentObject.GetComponent<SpriteRenderer>())
      {
        currentObject.GetComponent<SpriteRenderer>().color = color;
      }
      if (currentObject.GetComponent<tk2dTextMesh>())
      {
        currentObject.GetComponent<tk2dTextMesh>().color = color;
      }
    }
  }
  float GetShortestRotationAngle (float fromAngle, float toAngle)
  {
    return fromAngle + Mathf.DeltaAngle(fromAngle, toAngle);
  }
  Vector3 GetShortestRotation (Vector3 fromRotation, Vector3 toRotation)
  {
    return new Vector3(
        GetShortestRotationAngle(fromRotation.x, toRotation.x),
        GetShortestRotationAngle(fromRotation.y, toRotation.y),
        GetShortestRotationAngle(fromRotation.z, toRotation.z));
  }
  void SortFadeInObjects ()
  {
    // A destinationOrder of 0 turns re-sorting off, and cached orders stay untouched.
    if (destinationOrder == 0)
    {
      return;
    }
    foreach (GameObject currentObject in objectsToFadeIn)
    {
      if (currentObject.GetComponent<SpriteRenderer>() != null)
      {
        currentObject.GetComponent<SpriteRenderer>().sortingOrder = zoomIn ? destinationOrder : objectsOrder [currentObject];
      }
      else if (currentObject.GetComponent<tk2dTextMesh>() != null)
      {
        currentObject.GetComponent<tk2dTextMesh>().SortingOrder = zoomIn ? destinationOrder : objectsOrder [currentObject];
      }
    }
  }

  IEnumerator ProcessZoom (Vector3 fromPosition, Vector3 toPosition, Vector3 fromRotation, Vector3 toRotation, Vector3 fromScale, Vector3 toScale, Action<float> callback)
  {
    if (zoomIn)
    {
      // Order is raised before zoom in starts and restored only after zoom out ends, so the faded
      // objects stay on top through both animations.
      SortFadeInObjects();
    }
    float elapsedTime = 0;
    while (elapsedTime < duration)
    {
      // Time is added before evaluating, so the first frame already moves. The last scale can be
      // slightly above 1, and no final snap to the target follows.
      elapsedTime += Time.deltaTime;
      float scale = elapsedTime / duration;
      float curvedScale = curve.Evaluate(scale);

      objectToZoom.transform.localPosition = Vector3.Lerp (fromPosition, toPosition, curvedScale);
      objectToZoom.transform.localEulerAngles = Vector3.Lerp (fromRotation, toRotation, curvedScale);
      objectToZoom.transform.localScale = Vector3.Lerp (fromScale, toScale, curvedScale);
      if (callback != null)
      {
        callback (curvedScale);
      }
      yield return new WaitForEndOfFrame();
    }
    isZooming = false;
    if (!zoomIn)
    {
      SortFadeInObjects();
    }
  }

  protected override void TouchAction ()
  {
    if (!isZooming)
    {
      // While zoomed out with disableTouch set, a touch does nothing. While zoomed in, a touch
      // always zooms out.
      if (!zoomIn && !disableTouch)
      {
        StartZoomIn();
      }
      else if (zoomIn)
      {
        StartZoomOut();
      }
    }
  }
}
