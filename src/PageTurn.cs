using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A page of a Menu. The menu sets displayed when the page is selected or left, which calls OnChangeDisplay;
/// GameMenu keeps the permanent objects shown (the semi-permanent ones while seen from behind) and leaves the
/// unmanaged ones alone.
/// </summary>
public class PageTurn : MonoBehaviour
{
	public Menu menu;
	public List<GameObject> permanentObjects = new List<GameObject>();
	public List<GameObject> semiPermanentObjects = new List<GameObject>();
	public List<GameObject> unmanagedObjects = new List<GameObject>();
	public bool dontClose = false;
	public GameObject previousPage;
	public Action onChangeDisplayCallback;

	private bool isDisplayed = false;

	public bool displayed
	{
		get
		{
			return isDisplayed;
		}
		set
		{
			isDisplayed = value;
			OnChangeDisplay();
		}
	}

	// A page shown again refreshes what it displays.
	protected virtual void OnEnable()
	{
		OnChangeDisplay();
	}

	protected virtual void OnChangeDisplay()
	{
		if (onChangeDisplayCallback != null)
		{
			onChangeDisplayCallback();
		}
	}
}
