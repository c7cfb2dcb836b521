/*
 * Plays queued colour transitions one after another on the object's SpriteRenderer. Each frame,
 * the transition at the head of the queue blends along its curve from the colour last reached
 * toward its target. Start takes the renderer's own colour as the first origin. A finished
 * transition's target becomes the next origin. Clearing the queue keeps the current colour, so a
 * new sequence continues from wherever the blend stopped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Plays a queue of colour transitions, one after the other, and shows the colour on its SpriteRenderer.
/// </summary>
public class ColorTransitionManager : MonoBehaviour
{
	class ColorTransition
	{
		public Color color;
		public float duration;
		public AnimationCurve curve;
		public Action onEnd;
	}

	Queue<ColorTransition> transitions = new Queue<ColorTransition>();
	Color currentColor;
	Color startColor;
	float elapsedTime;
	SpriteRenderer colorRenderer;

	void Start()
	{
		colorRenderer = GetComponent<SpriteRenderer>();
		InitColorTransitionManager(colorRenderer.color);
	}

	void Update()
	{
		UpdateColorTransitionManager();
		colorRenderer.color = currentColor;
	}

	public void InitColorTransitionManager(Color color)
	{
		currentColor = color;
		startColor = color;
	}

	public void AddColorTransition(Color color, float duration, AnimationCurve curve, Action onEnd = null)
	{
		transitions.Enqueue(new ColorTransition { color = color, duration = duration, curve = curve, onEnd = onEnd });
	}

	public void RemoveAllColorTransitions()
	{
		transitions.Clear();
		startColor = currentColor;
		elapsedTime = 0;
	}

	public void UpdateColorTransitionManager()
	{
		if(transitions.Count == 0)
		{
			return;
		}
		ColorTransition transition = transitions.Peek();
		elapsedTime += Time.deltaTime;
		// A duration of zero or less jumps straight to progress 1; otherwise 0.15 s into 0.3 s
		// gives 0.5, which the curve then reshapes.
		float progress = transition.duration > 0 ? Mathf.Clamp01(elapsedTime / transition.duration) : 1;
		currentColor = Color.Lerp(startColor, transition.color, transition.curve.Evaluate(progress));
		if(progress >= 1)
		{
			transitions.Dequeue();
			// Snapping to the target drops any curve end short of 1, so the next transition starts
			// exactly there.
			currentColor = transition.color;
			startColor = currentColor;
			elapsedTime = 0;
			if(transition.onEnd != null)
			{
				transition.onEnd();
			}
		}
	}

	public Color GetCurrentColor()
	{
		return currentColor;
	}

	public Color GetTransparentColor(Color color)
	{
		color.a = 0;
		return color;
	}
}
