/*
 * Runs the agenda menu, whose pages turn like a book. Selecting a page records the source and
 * target pages, picks a direction and a total flip time, and blocks touch. Each frame, Update
 * advances the elapsed time, warps it through flipCurve and rotates every page between source and
 * target in its own overlapping time window, then recomputes visibility and depth. When time runs
 * out, touch returns and the select callback runs. It also picks open, turn and close sounds,
 * sends feedback and opens store links.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class GameMenu : Menu {
	public const int MAX_PAGES_TO_FLIP = 8;

	public float pageMinTurnTime = 0.2f;
	public float pageTurnsBlending = 0.3f;
	public float flipTime = 1;
	public float spaceBetweenPages = 0.01f;
	public AnimationCurve pageTurnCurve;
	public AnimationCurve flipCurve;
	public AnimationCurve xFlipCurve;
	public AnimationCurve zFlipCurve;
	public Vector3 flipAngle;

	public float elapsedTime = 0;
	
	private float currentFlipTime = 0;
	/// <summary>
	/// True when the target comes after the source in menuPages; pages then rotate from 0 to 180
	/// degrees, otherwise from 180 to 0.
	/// </summary>
	private bool positiveDirection = true;
	/// <summary>
	/// Set when CloseMenu already played a combined close sound, so the later close step does not
	/// add CloseAgenda.
	/// </summary>
	private bool agendaClosingSoundIsPlaying = false;
	public List<AudioClip> sounds;

	public Animator animator;

	public string oldIOSStoreLink = string.Empty;
	public string iOSStoreLink = string.Empty;
	public string windowsStoreLink = string.Empty;
	public string googleStoreLink = string.Empty;

	private string stringToEdit = string.Empty;

	/// <summary>
	/// Values index the sounds list, so its clips must follow this order.
	/// </summary>
	private enum Sound {
		Open,
		OpenAndFlip,
		TurnSinglePage,
		FlipTwoPages,
		FlipManyPages,
		FlipLotsOfPages,
		ProfileSelected,
		CloseAgenda,
		FlipAndCloseAgenda,
		FlipCloseAgendaAndShrink,
	}

	public override void ShowMenu (GameObject pageToShow, System.Action callback = null, bool hideButtons = false) {
		base.ShowMenu(pageToShow, callback, hideButtons);

		// Every page is activated and re-evaluated at time 0 before showing.
		foreach (GameObject page in menuPages) {
			page.SetActive(true);
			UpdatePageTurn(page, 0);
		}
	}

	public void LeaveProfileSelectionScreen () {
		closeMenuCallback = FadeToTitleScreen;
		animator.SetTrigger("ShrinkAgenda");
	}

	public override void OpenMenu () {
		animator.SetTrigger("OpenAgenda");
	}

	public override void MoveIn () {
		base.MoveIn();

		// Opening straight to any page other than the first uses the combined open-and-flip sound.
		if (firstPageToShow != menuPages[0] && firstPageToShow != null) {
			PlaySound(Sound.OpenAndFlip);
		} else {
			PlaySound(Sound.Open);
		}
	}

	public override void CloseMenu (System.Action callback = null) {
		base.CloseMenu(callback);

		// Closing on the profile selection screen gets the shrink sound; a turn of exactly three
		// pages gets the flip-and-close sound.
		if (Game.inProfileSelectionScreen) {
			PlaySound(Sound.FlipCloseAgendaAndShrink);
			agendaClosingSoundIsPlaying = true;
		} else if (TotalPagesTurning() == 3) {
			PlaySound(Sound.FlipAndCloseAgenda);
			agendaClosingSoundIsPlaying = true;
		}
	}

	public override void SelectPage (GameObject page, System.Action callback, bool hideButtons = false) {
		// Ignored during a confirmation or while an earlier turn still blocks touch.
		if (isWaitingForConfirmation || touchIsDisabled) {
			return;
		}

		GameObject oldPage = activePage;
		// An unfinished turn is completed at once, so the new one starts from settled pages.
		if (elapsedTime < currentFlipTime) {
			SkipPagesTurn();
		}

		if (page != oldPage) {
			elapsedTime = 0;
			fromPage = oldPage;
			targetPage = page;
			positiveDirection = GetPageIndex(targetPage) > GetPageIndex(fromPage) ? true : false;
			// Each page takes at most pageMinTurnTime and the whole turn at most flipTime. With
			// flipTime 1 and a minimum of 0.2: 3 pages give 1/3 > 0.2, so 0.6; 8 pages give 0.125
			// <= 0.2, so 1; 0 pages give infinity, so 0.
			currentFlipTime = flipTime / TotalPagesTurning() <= pageMinTurnTime ? flipTime : pageMinTurnTime * TotalPagesTurning();
			ChoosePagesToDisplay();
		}

		// Save slot 0 always hides the buttons.
		base.SelectPage(page, callback, Game.currentSaveSlotID == 0 ? true : hideButtons);

		if (page != oldPage) {
			// Touch stays blocked until OnAllPagesHaveTurn runs.
			touchIsDisabled = true;
		}
		
		// With effects disabled the turn snaps to its end and only the single-page sound plays.
		if (Options.disableFX) {
			SkipPagesTurn();
			PlaySound(Sound.TurnSinglePage);
		} else {
			PlayPagesTurningSound();
		}
	}

	void SkipPagesTurn () {
		// With elapsed time at the full flip time, the next update adds deltaTime, draws final
		// poses and fires completion.
		elapsedTime = currentFlipTime;
		UpdatePagesTurn();
	}

	void PlayPagesTurningSound () {
		if (TotalPagesTurning() == 0) {
			return;
		}

		// Sound thresholds: 1 page, 2 to 3, 4 to 9, 10 or more.
		if (TotalPagesTurning() == 1) {
			PlaySound(Sound.TurnSinglePage);
		} else if (TotalPagesTurning() < 4) {
			PlaySound(Sound.FlipTwoPages);
		} else if (TotalPagesTurning() < 10) {
			PlaySound(Sound.FlipManyPages);
		} else {
			PlaySound(Sound.FlipLotsOfPages);
		}
	}

	protected override void FadeBackground () {
		base.FadeBackground();
	}

	protected override void OnPageSelect () {
	}

	public string GetComment () {
		string[] comments = new string[3] {
			I2.Loc.LocalizationManager.GetTermTranslation("AGENDA - Ratings - Option 1"),
			I2.Loc.LocalizationManager.GetTermTranslation("AGENDA - Ratings - Option 2"),
			I2.Loc.LocalizationManager.GetTermTranslation("AGENDA - Ratings - Option 3")
		};
		// Ratings 1 to 3 pick the matching option; 0 or below gives the first, above 3 the last.
		return comments[Mathf.Clamp(Game.rating - 1, 0, 2)];
	}

	public void SendComments () {
		Debug.Log("SEND COMMENT");
		StartCoroutine(SendDataToSherlock());
	}

	/// <summary>
	/// Builds a JSON payload with the feedback, play time, language, device, version, rating and
	/// rank, and PUTs it as UTF-8. It logs the outcome, then opens a mail draft with the same
	/// feedback whatever that outcome was.
	/// </summary>
	IEnumerator SendDataToSherlock () {
		SherlockJson data =
			new SherlockJson("YOUR_API_KEY",
			 System.DateTime.Now.ToShortTimeString(),
			 "com.example.thefirm",
			 Game.feedback,
			 (int)Stats.totalPlayTime,
			 "hguweiruh",
			 Game.currentLanguage,
			 SystemInfo.deviceModel,
			 Presets.version,
			 Game.rating,
			 Profile.rank);

		string jsonData = data.ToJson();

		byte [] putData = System.Text.Encoding.UTF8.GetBytes(jsonData);

		using (UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Put("http://api.feedback.example/add_feedback", putData)) {
			www.SetRequestHeader("Content-Type", "application/json");
			yield return www.Send();

			if (www.isNetworkError) {
				Debug.Log(www.error);
			} else {
				Debug.Log("Upload complete!");
			}
		}

		// EscapeURL turns spaces into "+", which is replaced by "%20" so mail clients show real
		// spaces.
		Application.OpenURL("mailto:feedback@studio.example?subject=" + WWW.EscapeURL("[Mobile]The Firm").Replace("+", "%20") + "&body=" + WWW.EscapeURL(Game.feedback).Replace("+", "%20"));
		// Feedback is cleared and the menu turns back to the page before the feedback page.
		Game.feedback = string.Empty;

		SelectPage(fromPage);
	}

	public void RateGame () {
		// iPhone gets the iOS link; every other platform gets the Google one.
		Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer ? iOSStoreLink : googleStoreLink);
	}

	protected override void Awake () {
		base.Awake();

		// Pages are activated and stacked in depth before the first show.
		foreach (GameObject page in menuPages) {
			page.SetActive(true);
			UpdatePagePosition(page);
		}
	}

	protected override void OnFirstPageSelectedToClose () {
		HideAllButtons();

		activePage = null;
		animator.SetTrigger("CloseAgenda");
		if (!agendaClosingSoundIsPlaying) {
			PlaySound(Sound.CloseAgenda);
		}
		// Reset here so the next close starts without the flag.
		agendaClosingSoundIsPlaying = false;
	}
	
	int GetPageIndex (GameObject page) {
		return menuPages.IndexOf(page);
	}
	
	int FromPageIndex () {
		return displayedPages.IndexOf(fromPage);
	}

	int TargetPageIndex () {
		return displayedPages.IndexOf(targetPage);
	}

	int GetDisplayedPageIndex (GameObject page) {
		return displayedPages.IndexOf(page);
	}

	int PageTurnIndex (GameObject page) {
		int index = GetDisplayedPageIndex(page);
		// Counts a page's place in the turn from the source page; going forward over displayed [A,
		// B, C, D] from B to D, B is 0 and C is 1.
		return positiveDirection ? index - FromPageIndex() : FromPageIndex() - index;
	}
	
	bool IsPageInAnimation (GameObject page) {
		int index = GetDisplayedPageIndex(page);
		// Forward turns cover the source up to, but not including, the target; backward turns
		// cover the target up to, but not including, the source. Either way, the count equals the
		// gap between their indexes.
		return positiveDirection ? index >= FromPageIndex() && index < TargetPageIndex() : index >= TargetPageIndex() && index < FromPageIndex();
	}
	
	int TotalPagesTurning () {
		int total = 0;
		
		foreach (GameObject page in displayedPages) {
			if (IsPageInAnimation(page)) {
				total++;
			}
		}

		return total;
	}

	float GenericPageTurnTime () {
		int total = TotalPagesTurning();
		return currentFlipTime / total;
	}

	float PageTurnStartTime (int pageTurnIndex) {
		// Each window is one equal share of the flip, widened by pageTurnsBlending shares on each
		// side and clamped to the flip. A 0.6 flip over 3 pages with blending 0.3 has shares of
		// 0.2 and windows 0 to 0.26, 0.14 to 0.46 and 0.34 to 0.6.
		return Mathf.Clamp((pageTurnIndex - pageTurnsBlending) * GenericPageTurnTime(), 0, currentFlipTime);
	}

	float PageTurnEndTime (int pageTurnIndex) {
		return Mathf.Clamp(((pageTurnIndex + 1) + pageTurnsBlending) * GenericPageTurnTime(), 0, currentFlipTime);
	}

	void UpdatePagePosition (GameObject page) {
		float newZScale;
		
		// Turned pages stack by index and unturned ones by reverse index, all set 0.1 plus the
		// offset below the first child's z; with 5 pages and spacing 0.01, page 1 is offset 0.01
		// turned and 0.04 unturned.
		if (page.transform.localEulerAngles.y > 90) {
			newZScale = GetPageIndex(page) * spaceBetweenPages;
		} else {
			newZScale = (menuPages.Count - GetPageIndex(page)) * spaceBetweenPages;
		}
		
		page.transform.position = new Vector3(page.transform.position.x, page.transform.position.y, transform.GetChild(0).position.z - 0.1f - newZScale);
	}

	bool IsPageVisible (GameObject page) {
		return IsPageVisible(page, false);
	}

	bool IsPageVisibleFromBehind (GameObject page) {
		return IsPageVisible(page, true);
	}

	bool IsPageVisible (GameObject page, bool fromBehind) {
		int index = GetPageIndex(page);
		
		// A page turned past 90 degrees is hidden, unless asked from behind while the next page
		// has not passed 178.
		if (page.transform.localEulerAngles.y > 90) {
			if (!fromBehind || (index < menuPages.Count - 1 && menuPages[index + 1].transform.localEulerAngles.y > 178)) {
				return false;
			}
		}
		
		if (index > 0) {
			// A page is also hidden while the page before it still lies flat, under 1 degree, on
			// top of it.
			if (menuPages[index - 1].transform.localEulerAngles.y < 1) {
				return false;
			}
		}
		
		return true;
	}

	bool IsChildPermanent (PageTurn pageTurn, Transform child) {
		// Semi-permanent children stay active only while the page can be seen from behind.
		return pageTurn.permanentObjects.Contains(child.gameObject) ||
					(pageTurn.semiPermanentObjects.Contains(child.gameObject) && IsPageVisibleFromBehind(pageTurn.gameObject));
	}

	bool IsChildUnmanaged (PageTurn pageTurn, Transform child) {
		return pageTurn.unmanagedObjects.Contains(child.gameObject);
	}

	bool IsElementVisible (GameObject page, Transform element) {
		if (element.GetComponent<SpriteRenderer>() == null && element.GetComponent<tk2dTextMesh>() == null) {
			return false;
		}

		// Back-face elements (z <= 0) count as visible between 2 and 90 degrees, front-face ones
		// between 90 and 178.
		bool frontSide = element.localPosition.z > 0;
		if (!frontSide && page.transform.localEulerAngles.y > 2 && page.transform.localEulerAngles.y <= 90) {
			return true;
		} else if (frontSide && page.transform.localEulerAngles.y >= 90 && page.transform.localEulerAngles.y < 178) {
			return true;
		}
		return false;
	}

	void SetSortingOrder (Transform element, int sortingOrder) {
		if (element.GetComponent<SpriteRenderer>() != null && element.GetComponent<SpriteRenderer>().sortingOrder != sortingOrder) {
			element.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder;
		}

		if (element.GetComponent<tk2dTextMesh>() != null && element.GetComponent<tk2dTextMesh>().SortingOrder != sortingOrder) {
			element.GetComponent<tk2dTextMesh>().SortingOrder = sortingOrder;
		}
	}
	
	void UpdatePageVisibility (GameObject page) {
		bool pageVisible = IsPageVisible(page);
		PageTurn pageTurn = page.GetComponent<PageTurn>();
		
		// The page object itself is toggled only when it has no permanent or semi-permanent
		// children, so those can stay active.
		if (pageTurn == null || (pageTurn.permanentObjects.Count == 0 && pageTurn.semiPermanentObjects.Count == 0)) {
			page.SetActive(pageVisible);
		}
		
		for (int i = 0; i < page.transform.childCount; ++i) {
			Transform child = page.transform.GetChild(i);
			bool childPermanent = pageTurn != null && IsChildPermanent(pageTurn, child);
			bool childUnmanaged = pageTurn != null && IsChildUnmanaged(pageTurn, child);
			
			// Unmanaged children keep whatever state they already have.
			if (childUnmanaged) {
				continue;
			}

			if (pageTurn == null || !childPermanent) {
				child.gameObject.SetActive(pageVisible);
			} else if (childPermanent) {
				child.gameObject.SetActive(true);
			}
		}
	}
	
	void UpdatePageTurn (GameObject page, float elapsedTime) {
		// Pages outside the turn only get visibility updated, keeping their angle and depth.
		if (!IsPageInAnimation(page)) {
			UpdatePageVisibility(page);
			return;
		}

		int pageTurnIndex = PageTurnIndex(page);
		float startTime = PageTurnStartTime(pageTurnIndex);
		float endTime = PageTurnEndTime(pageTurnIndex);
		float totalTime = endTime - startTime;
		if (elapsedTime >= startTime && elapsedTime <= endTime) {
			float percentage = (elapsedTime - startTime) / totalTime;
			float x = pageTurnCurve.Evaluate(percentage);
			// Backward turns run the same curve from 180 down to 0; the x tilt also reverses,
			// while the z tilt uses the forward percentage.
			float newEulerAngleY = positiveDirection ? x * 180 : (1f - x) * 180;
			page.transform.localEulerAngles = new Vector3(flipAngle.x * xFlipCurve.Evaluate(positiveDirection ? percentage : 1 - percentage), newEulerAngleY, flipAngle.z * zFlipCurve.Evaluate(percentage));
		} else if (elapsedTime >= endTime) {
			// Past its window a page snaps to its final angle with no tilt; before it, the angle
			// is left unchanged.
			page.transform.localEulerAngles = new Vector3(0, positiveDirection ? 180 : 0, 0);
		}
		UpdatePageVisibility(page);
		UpdatePagePosition(page);
	}

	void OnAllPagesHaveTurn () {
		// Touch returns only if the menu is still open.
		if (isOpen) {
			touchIsDisabled = false;
		}
		if (selectPageCallback != null) {
			selectPageCallback();
		}
	}

	void PlaySound (Sound sound) {
		int index = (int)sound;
		// Sounds past the end of the list are skipped.
		if (index >= 0 && index < sounds.Count) {
			Singleton<SoundManager>.Instance.PlayVfx(sounds[index]);
		}
	}

	void UpdatePagesTurn () {
		// Runs until the elapsed time passes the flip time; the frame that passes it draws the
		// final poses and fires completion once.
		if (elapsedTime <= currentFlipTime && targetPage != null) {
			elapsedTime += Time.deltaTime;

			// flipCurve remaps progress, so the turn can speed up or slow down within the same
			// total time.
			float time = flipCurve.Evaluate(elapsedTime / currentFlipTime) * currentFlipTime;

			foreach (GameObject page in menuPages) {
				UpdatePageTurn(page, time);
			}

			if (elapsedTime >= currentFlipTime) {
				OnAllPagesHaveTurn();
			}
		}
	}

	protected void Update () {
		UpdatePagesTurn();
	}

	protected override void OnBackButtonPressed () {
		if (Game.inProfileSelectionScreen && !isWaitingForConfirmation) {
			// On the profile selection screen, back closes the agenda and then quits.
			CloseMenu(QuitGame);
		} else {
			base.OnBackButtonPressed();
		}
	}

	void QuitGame () {
		Application.Quit();
	}
}
