/*
 * Builds random society names from a name list and a suffix list, and in edit mode lets those
 * lists be edited as newline-separated text. GenerateSocietyName serves queued forced names first,
 * unless isGeneratingSocietyNameToAvoid is set. Update converts between the arrays and the text
 * whenever a convert flag is ticked, then clears both flags.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class SocietyNameGenerator : MonoBehaviour {
	
	public string[] societyName;
	public string[] suffix;
	
	public bool convertToArray = false;
	public bool convertToPlainText = false;
	[TextArea(5,10)]
	public string societyNamePlainText;
	[TextArea(5,10)]
	public string suffixPlainText;
		
	public List<string> forcedFirstSocietyNames;
		
	public bool isGeneratingSocietyNameToAvoid = true;
	
	public string GenerateSocietyName()
	{
		
		string generatedName = string.Empty;
			
		generatedName = societyName[Random.Range(0, societyName.Length)];
		
		generatedName += " "+suffix[Random.Range(0, suffix.Length)];

		// The random name is built even when a forced name replaces it, so the random draws are
		// still consumed.
		if(forcedFirstSocietyNames.Count > 0 && !isGeneratingSocietyNameToAvoid)
		{
			generatedName = forcedFirstSocietyNames[0];
			forcedFirstSocietyNames.RemoveAt(0);
		}
		
		return generatedName;
	}
	
	void ConvertArraysToPlainText()
	{
		
		societyNamePlainText = string.Empty;
		for (int i = 0; i < societyName.Length; i++)
		{
			societyNamePlainText += societyName[i]+"\n";
		}
		
		suffixPlainText = string.Empty;
		for (int i = 0; i < suffix.Length; i++)
		{
			suffixPlainText += suffix[i]+"\n";
		}
	}
	
	void ConvertPlainTextToArray()
	{
		// Blank lines are dropped, so the trailing newline from ConvertArraysToPlainText adds no
		// empty entry.
		societyName = societyNamePlainText.Split(new char[]{'\n'}, System.StringSplitOptions.RemoveEmptyEntries);
		suffix = suffixPlainText.Split(new char[]{'\n'}, System.StringSplitOptions.RemoveEmptyEntries);
	}
	
	public void Update () {
		
		if(convertToPlainText)
		{
			ConvertArraysToPlainText();
		}
		
		if(convertToArray)
		{
			ConvertPlainTextToArray();
		}
		
		convertToArray = false;
		convertToPlainText = false;
		
	}
	

	
	
	
}
