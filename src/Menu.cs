using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A menu of pages (the agenda, the shop, the magazine). Selecting a page opens the menu when it is closed;
/// selecting null or the first page closes it (unless that page's PageTurn.dontClose). Subclasses play their
/// opening and closing animations, whose clip events call MoveIn, OnMenuHasOpened and OnMenuHasClosed.
/// </summary>
public class Menu : MonoBehaviour
{
	public List<GameObject> menuPages = new List<GameObject>();
	public GameObject firstPage;
	public GameObject firstPageToShow;
	public GameObject activePage;
	public GameObject fromPage;
	public GameObject targetPage;
	public GameObject previousPage;
	public List<GameObject> displayedPages = new List<GameObject>();

	public bool touchIsDisabled = false;
	public bool isWaitingForConfirmation = false;

	// Catches the touches behind the menu while it is shown.
	public BoxCollider2D boxCollider;
	// Its "State" is 1 while the buttons are shown, 0 while they are hidden.
	public Animator closeButton;
	// Shown and hidden with the menu's buttons.
	public List<GameObject> buttons = new List<GameObject>();

	// The confirmation shown by Confirm, and the icon it tints.
	public GameObject confirmation;
	public SpriteRenderer confirmationIcon;

	public Action closeMenuCallback;
	public Action selectPageCallback;
	public event Action<GameObject> onChangePageEvent;

	private bool open = true;
	private bool menuShown = false;
	private bool closing = false;
	private bool backButtonPushed = false;
	private GameObject displayedPage;
	private Action<bool> confirmCallback;

	/// <summary>
	/// Whether the menu answers its page buttons. Setting it true also gives the touches back.
	/// </summary>
	public bool isOpen
	{
		get
		{
			return open;
		}
		set
		{
			open = value;
			if (value)
			{
				touchIsDisabled = false;
			}
		}
	}

	protected virtual void Awake()
	{
		boxCollider.enabled = false;
		ChoosePagesToDisplay();
	}

	/// <summary>
	/// Opens the menu (when closed) and selects pageToShow; the callback runs once it is selected.
	/// </summary>
	public virtual void ShowMenu(GameObject pageToShow, Action callback = null, bool hideButtons = false)
	{
		isOpen = true;
		SelectPage(pageToShow, callback, hideButtons);
	}

	/// <summary>
	/// Plays the opening; a menu without animation is opened at once.
	/// </summary>
	public virtual void OpenMenu()
	{
		MoveIn();
		OnMenuHasOpened();
	}

	/// <summary>
	/// The menu starts to come in (the opening clip's first event).
	/// </summary>
	public virtual void MoveIn()
	{
		FadeBackground();
	}

	protected virtual void FadeBackground()
	{
		boxCollider.enabled = true;
	}

	/// <summary>
	/// The opening has ended (the opening clip's last event).
	/// </summary>
	public virtual void OnMenuHasOpened()
	{
		SetShown();
	}

	public void SelectPage(GameObject page)
	{
		SelectPage(page, null);
	}

	public virtual void SelectPage(GameObject page, Action callback, bool hideButtons = false)
	{
		bool isClosing = closing;
		closing = false;

		if (!isClosing && (page == null || page == firstPage) && !FirstPageDoesNotClose())
		{
			CloseMenu(callback);
			return;
		}

		bool opening = !menuShown && !isClosing;
		activePage = page;
		selectPageCallback = callback == null ? null : RunOnce(callback);

		if (hideButtons)
		{
			HideAllButtons();
		}
		else
		{
			ShowButtons();
		}

		if (opening)
		{
			SetShown();
			firstPageToShow = page;
			OpenMenu();
		}

		Display(page);
		OnPageSelect();
	}

	/// <summary>
	/// The selection is done: the callback runs (GameMenu runs it once its pages have turned).
	/// </summary>
	protected virtual void OnPageSelect()
	{
		if (selectPageCallback != null)
		{
			selectPageCallback();
		}
	}

	protected void ChoosePagesToDisplay()
	{
		displayedPages = new List<GameObject>(menuPages);
	}

	/// <summary>
	/// Turns back to the first page, then closes; the callback runs once the menu has closed.
	/// </summary>
	public virtual void CloseMenu(Action callback = null)
	{
		closeMenuCallback = callback;
		touchIsDisabled = false;

		// Already on the first page: nothing to turn, the closing goes on at once.
		if (activePage == firstPage)
		{
			activePage = null;
		}

		closing = true;
		SelectPage(firstPage, OnFirstPageSelectedToClose, true);
		closing = false;
	}

	protected virtual void OnFirstPageSelectedToClose()
	{
		OnMenuHasClosed();
	}

	/// <summary>
	/// The closing has ended (the closing clip's last event): the menu is ready to open again.
	/// </summary>
	public virtual void OnMenuHasClosed()
	{
		activePage = null;
		Display(null);
		menuShown = false;
		boxCollider.enabled = false;

		if (backButtonPushed)
		{
			backButtonPushed = false;
			Singleton<BackButtonManager>.Instance.PopCallback();
		}

		isOpen = true;

		Action callback = closeMenuCallback;
		closeMenuCallback = null;
		if (callback != null)
		{
			callback();
		}
	}

	protected virtual void OnBackButtonPressed()
	{
		if (isWaitingForConfirmation)
		{
			AnswerConfirmation(false);
		}
		else
		{
			CloseMenu();
		}
	}

	public void HideAllButtons()
	{
		SetButtonsVisible(false);
	}

	public void ShowButtons()
	{
		SetButtonsVisible(true);
	}

	public void FadeToTitleScreen()
	{
		PanelFading panelFading = (PanelFading)FindObjectOfType(typeof(PanelFading));
		if (panelFading != null)
		{
			panelFading.FadeOutToScene("TitleScene");
		}
		else
		{
			Application.LoadLevel("TitleScene");
		}
	}

	/// <summary>
	/// Shows the confirmation with that icon and colour; its answer goes to the callback.
	/// Returns false while another confirmation is pending.
	/// </summary>
	public bool Confirm(Action<bool> callback, Sprite icon, Color color)
	{
		if (isWaitingForConfirmation)
		{
			return false;
		}

		isWaitingForConfirmation = true;
		confirmCallback = callback;
		confirmationIcon.sprite = icon;
		confirmationIcon.color = color;
		confirmation.SetActive(true);
		return true;
	}

	/// <summary>
	/// Hides the confirmation, gives the touches back and calls the pending callback with the answer.
	/// </summary>
	public void AnswerConfirmation(bool answer)
	{
		isWaitingForConfirmation = false;
		touchIsDisabled = false;
		confirmation.SetActive(false);

		Action<bool> callback = confirmCallback;
		confirmCallback = null;
		callback(answer);
	}

	void SetShown()
	{
		menuShown = true;
		if (!backButtonPushed)
		{
			backButtonPushed = true;
			Singleton<BackButtonManager>.Instance.PushCallback(OnBackButtonPressed);
		}
	}

	// The selection's callback runs once, and not after a newer selection replaced it: GameMenu ends a page turn
	// twice when the frame times add up to the turn time exactly (its check is elapsedTime <= currentFlipTime).
	Action RunOnce(Action callback)
	{
		Action once = null;
		once = () =>
		{
			if (selectPageCallback == once)
			{
				selectPageCallback = null;
				callback();
			}
		};
		return once;
	}

	bool FirstPageDoesNotClose()
	{
		PageTurn pageTurn = firstPage == null ? null : firstPage.GetComponent<PageTurn>();
		return pageTurn != null && pageTurn.dontClose;
	}

	void Display(GameObject page)
	{
		if (page == displayedPage)
		{
			return;
		}

		SetDisplayed(displayedPage, false);
		displayedPage = page;
		if (onChangePageEvent != null)
		{
			onChangePageEvent(page);
		}
		SetDisplayed(page, true);
	}

	void SetDisplayed(GameObject page, bool displayed)
	{
		PageTurn pageTurn = page == null ? null : page.GetComponent<PageTurn>();
		if (pageTurn != null)
		{
			pageTurn.displayed = displayed;
		}
	}

	void SetButtonsVisible(bool visible)
	{
		foreach (GameObject button in buttons)
		{
			button.SetActive(visible);
		}

		if (closeButton != null)
		{
			closeButton.SetInteger("State", visible ? 1 : 0);
		}
	}
}
