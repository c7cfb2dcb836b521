/*
 * Types out its text mesh one character at a time. On enable, the current text is saved and
 * cleared, and Update appends the next saved character each time timeBetweenLetters has elapsed.
 */
using UnityEngine;

public class TextMeshAnim : MonoBehaviour
{
	public float timeBetweenLetters = 0.05f;
	
	private string textToTypeIn = string.Empty;
	private tk2dTextMesh textMesh;
	
	private float elapsedTime = 0;
	
	public void AnimateTypeIn()
	{
		// Takes whatever text is showing now, so calling this mid-animation restarts from the
		// partial text.
		textToTypeIn = textMesh.text;
		textMesh.text = string.Empty;
		elapsedTime = 0;
	}
	
	void Init()
	{
		textMesh = gameObject.GetComponent<tk2dTextMesh>();
		AnimateTypeIn();
	}

	void OnEnable()
	{
		Init();
	}
	
	void Update()
	{
		if(textMesh && textMesh.text.Length < textToTypeIn.Length)
		{
			elapsedTime += Time.deltaTime;
			// Adds at most one letter per frame: 20 letters at 0.05 s take about a second at 60
			// fps, and longer at low frame rates.
			if(elapsedTime >= timeBetweenLetters)
			{
				textMesh.text += textToTypeIn[textMesh.text.Length];
				elapsedTime = 0;
			}
		}
	}
}
