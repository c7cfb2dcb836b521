/*
 * Shows a floating gain label that rises movementHeight over one second, then destroys itself.
 * Each frame, its text and optional bonus sprite fade along fadeCurve. Two overlapping text meshes
 * are used: a white one that stays clear unless moving, and one tinted with textColor.
 */
using UnityEngine;

[RequireComponent(typeof(SimpleMovement))]
public class GainDisplay : MonoBehaviour {
	public AnimationCurve fadeCurve;
	public float movementHeight = 0.5f;
	public tk2dTextMesh textMesh;
	public tk2dTextMesh textMeshColor;
	public SimpleMovement simpleMovement;
	public tk2dSprite spriteRenderer;

	private Color _textColor;
	public Color textColor {
		get { return _textColor; }
		set {
			_textColor = value;
			UpdateColor();
		}
	}
	
	public string MoneyToString (int money) {
		// 25 gives "+$25" and -25 gives "-$25"; zero counts as positive.
		return money >= 0 ? "+$" + money : "-$" + -money;
	}

	public void SetBonus (string bonusName) {
		if (spriteRenderer != null) {
			spriteRenderer.SetSprite(bonusName);
		}
	}
	
	public void SetGainAmount (string gainAmount, bool isPositive = true) {
		// Both meshes get the same text, two trailing spaces included, so they overlap exactly.
		textMesh.text = gainAmount + "  ";
		textMeshColor.text = gainAmount + "  ";
	}
	
	public void StartMovingIn (Vector3 startPosition) {
		simpleMovement.Move(startPosition, startPosition + new Vector3(0, movementHeight, 0), 1f, DestroySelf);
	}

	void UpdateColor () {
		textMeshColor.color = textColor;
		textMesh.color = Color.clear;
		
		if (simpleMovement != null && simpleMovement.isMoving) {
			// Progress is elapsed time over duration, mapped through fadeCurve; the white text
			// runs 0.1 ahead, so a curve value of 0.5 puts it 0.6 of the way to clear.
			float fadePercentage = fadeCurve.Evaluate(simpleMovement.elapsedTime / simpleMovement.duration);
			textMesh.color = Color.Lerp(Color.white, Color.clear, fadePercentage + 0.1f);
			textMeshColor.color = Color.Lerp(textColor, Color.clear, fadePercentage);

			if (spriteRenderer != null) {
				spriteRenderer.color = Color.Lerp(Color.white, Color.clear, fadePercentage);
			}
		}
	}
	
	void Update () {
		UpdateColor();
	}
	
	void DestroySelf () {
		Destroy(gameObject);
	}
}
