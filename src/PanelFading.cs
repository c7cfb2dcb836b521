using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A full-screen panel (its SpriteRenderer) whose colour fades the scene; when impactObjects, its objects are
/// tinted towards that colour by its alpha too.
/// </summary>
public class PanelFading : MonoBehaviour
{
	public bool impactObjects = true;
	public List<SpriteRenderer> objects = new List<SpriteRenderer>();
	public Color fadeOutColor = Color.black;
	public float fadingDuration = 1f;

	public void UpdateObjectsFade(Color color)
	{
		GetComponent<SpriteRenderer>().color = color;

		if (impactObjects)
		{
			Color tint = Color.Lerp(Color.white, new Color(color.r, color.g, color.b), color.a);
			foreach (SpriteRenderer renderer in objects)
			{
				renderer.color = tint;
			}
		}
	}

	/// <summary>
	/// Fades to fadeOutColor over fadingDuration, then loads the scene.
	/// </summary>
	public void FadeOutToScene(string sceneName)
	{
		StartCoroutine(FadeOut(sceneName));
	}

	IEnumerator FadeOut(string sceneName)
	{
		Color startColor = GetComponent<SpriteRenderer>().color;
		for (float time = 0; time < fadingDuration; time += Time.deltaTime)
		{
			UpdateObjectsFade(Color.Lerp(startColor, fadeOutColor, time / fadingDuration));
			yield return null;
		}

		UpdateObjectsFade(fadeOutColor);
		Application.LoadLevel(sceneName);
	}
}
