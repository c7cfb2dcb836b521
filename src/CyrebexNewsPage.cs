/*
 * Clears the unread-news flag whenever the watched news page is displayed, checking once on enable
 * as well, and on touch opens the configured link when it is non-empty.
 */
using UnityEngine;

public class CyrebexNewsPage : TouchButtonLogic
{
	public PageTurn newsPage;
	public string link;

	void OnEnable()
	{
		// Assigning replaces any other callback on the page instead of adding to it.
		newsPage.onChangeDisplayCallback = OnChangeDisplay;
		OnChangeDisplay();		
	}

	void OnDisable()
	{
		newsPage.onChangeDisplayCallback = null;		
	}

	void OnChangeDisplay()
	{
		if(newsPage.displayed)
			Game.unreadNews = false;
	}

	protected override void TouchAction()
	{
		if(link != string.Empty)
			Application.OpenURL(link);
	}
}
