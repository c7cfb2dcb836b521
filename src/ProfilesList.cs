/*
 * Drives a page of profile buttons. Touches on the buttons arrive as requests to load, create or
 * remove a save slot; these go through the agenda menu's Confirm, and the answers come back
 * through the OnConfirm callbacks. When Confirm returns true, the matching button's Animator is
 * set to State 1 and the select sound plays. UpdateProfilesList maps save-slot IDs to buttons and
 * binds each button's child data displays to its slot; it runs when the page is shown and whenever
 * the profile count changes. A removal disables agenda touches until OnProfileRemove completes it.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

public class ProfilesList : PageTurn
{
	public AudioClip selectSound;
	public List<GameObject> profilesButtons;
	public GameMenu agenda;
	public GameObject profilePage;
	public Sprite confirmRemoveIcon;
	public Sprite confirmCreateIcon;
	public Sprite confirmLoadIcon;
	public Color confirmBadColor;
	public Color confirmGoodColor;

	private bool profileWillBeRemoved = false;
	/// <summary>
	/// Caches each button's PlayerDataDisplay components, which are collected only once per button.
	/// </summary>
	private Dictionary<GameObject, ProfileDisplays> profilesDisplays = new Dictionary<GameObject, ProfileDisplays>();
	/// <summary>
	/// Maps slot IDs to buttons; the key -1 stands for the first button past the saved slots.
	/// </summary>
	private Dictionary<int, GameObject> profilesWithSlotID = new Dictionary<int,GameObject>();
	private Animator animatedProfile;
	/// <summary>
	/// Slot ID of the highlighted button; a value of 0 counts as nothing selected when animations
	/// are reset.
	/// </summary>
	private int profileSelectedID;	
	private AudioSource selectSoundSource;

	private class ProfileDisplays
	{
		public List<PlayerDataDisplay> displays;
		
		public ProfileDisplays(PlayerDataDisplay[] displays)
		{
			this.displays = new List<PlayerDataDisplay>(displays);
		}
	}

	public void ConfirmRemoveProfileSaveSlot(int saveSlotIndex)
	{
		// Ignored while a confirmation is pending or touches are disabled, for example during a
		// removal.
		if(agenda.isWaitingForConfirmation || agenda.touchIsDisabled) return;

		if(agenda.Confirm(OnConfirmProfileRemoval, confirmRemoveIcon, confirmBadColor))
			SelectProfile(saveSlotIndex);
	}

	public void ConfirmCreateProfile(int saveSlotIndex)
	{
		if(agenda.isWaitingForConfirmation || agenda.touchIsDisabled) return;

		// With no profiles, Confirm is never called and the profile is created at once; the else
		// branch also runs when Confirm returns false.
		if(Game.numberOfProfiles > 0 && agenda.Confirm(OnConfirmProfileCreation, confirmCreateIcon, confirmGoodColor))
			SelectProfile(saveSlotIndex);
		else OnConfirmProfileCreation(true);
	}

	public void ConfirmLoadProfileSaveSlot(int saveSlotIndex)
	{
		if(agenda.isWaitingForConfirmation || agenda.touchIsDisabled) return;

		int saveSlotId = GetSlotIDWithIndex(saveSlotIndex);
		// Touching the active profile opens its page without asking.
		if(saveSlotId != -1 && saveSlotId == PlayerData.currentSaveSlotID) {
			agenda.SelectPage(profilePage);
		}
		else if(agenda.Confirm(OnConfirmProfileLoading, confirmLoadIcon, confirmGoodColor))
		{
			SelectProfile(saveSlotIndex);
		}
	}

	private void GetBackToTitleScene()
	{
		agenda.CloseMenu(OnGetBackToTitleScreen);
	}

	private void StopSelectSound()
	{
			
		// Stops the source only if it still holds the select clip, so a source now playing another
		// clip is left alone.
		if(selectSoundSource != null && selectSoundSource.clip == selectSound)
			selectSoundSource.Stop();
	}
	
	private void PlaySelectSound()
	{
		StopSelectSound();
		selectSoundSource = Singleton<SoundManager>.Instance.PlayVfx(selectSound);
	}

	private void SelectProfile(int saveSlotIndex)
	{
		// An index past the saved slots maps to -1, which is the key of the creation button.
		int newSelectedID = saveSlotIndex < PlayerData.saveSlotsIDs.Count ? PlayerData.saveSlotsIDs[saveSlotIndex] : -1;
		if(profileSelectedID != 0 && animatedProfile != null)
			animatedProfile.SetInteger("State", 0);

		profileSelectedID = newSelectedID;
		// The ID must already be registered by UpdateProfilesList.
		animatedProfile = profilesWithSlotID[newSelectedID].GetComponent<Animator>();
		animatedProfile.SetInteger("State", 1);
		PlaySelectSound();
	}

	private void OnConfirmProfileLoading(bool confirmed)
	{
		StopSelectSound();
		// Returns the button to idle, whatever the answer.
		animatedProfile.SetInteger("State", 0);

		if(confirmed)
		{
			PlayerData.SelectSlot(profileSelectedID);
			GetBackToTitleScene();
		}
	}

	private void OnConfirmProfileCreation(bool confirmed)
	{

		StopSelectSound();
		// animatedProfile is null when creation skipped confirmation, because no button was
		// selected.
		if(animatedProfile != null) animatedProfile.SetInteger("State", 0);

		if(confirmed)
		{
			// The new slot ID becomes the selection before SelectSlot activates it.
			profileSelectedID = Profile.CreateNewProfile();
			PlayerData.SelectSlot(profileSelectedID);

			if(Game.inProfileSelectionScreen)
			{
				// On the selection screen, the new profile's page is shown instead, and the agenda
				// is marked closed once that page is selected.
				agenda.SelectPage(profilePage, OnProfilePageSelected, false);
			}
			else
				GetBackToTitleScene();
		}
	}

	private void OnProfilePageSelected()
	{
		agenda.isOpen = false;
	}

	private void OnConfirmProfileRemoval(bool confirmed)
	{
		StopSelectSound();

		if(confirmed)
		{
			agenda.touchIsDisabled = true;
			profileWillBeRemoved = true;
			// With an animator, the removal waits for OnProfileRemove to be called; without one,
			// it happens right away.
			if(animatedProfile != null) animatedProfile.SetInteger("State", 2);
			else OnProfileRemove();
		}
		else animatedProfile.SetInteger("State", 0);
	}

	public void OnProfileRemove()
	{
		// Read before RemoveSaveSlot, so the check below compares against the slot that was active
		// before the removal.
		int currentProfileSlotID = PlayerData.currentSaveSlotID;

		// Make sure the profile's annimation is back to idle state
		if(animatedProfile != null) animatedProfile.SetInteger("State", 0);

		profileWillBeRemoved = false;
		agenda.touchIsDisabled = false;
		PlayerData.RemoveSaveSlot(profileSelectedID);
		UpdateProfilesList();

		// Removing the active profile outside the selection screen returns to the title.
		if(profileSelectedID == currentProfileSlotID && !Game.inProfileSelectionScreen)
		{
			// Get back to title (and to profile selection page)
			GetBackToTitleScene();
		}
	}

	protected override void OnChangeDisplay()
	{
		// The list is rebuilt before the base class updates its display.
		if(displayed) 
			UpdateProfilesList();

		base.OnChangeDisplay();
	}
			
	private void OnEnable()
	{
		Game.NumberOfProfiles.onPropertyValueChangedEvent += OnNumberOfProfilesChanged;
	}

	private void OnDisable()
	{
		Game.NumberOfProfiles.onPropertyValueChangedEvent -= OnNumberOfProfilesChanged;

		// Make sure profiles loading animation is reset
		if(profileWillBeRemoved) OnProfileRemove();
	}
	
	private int GetSlotIDWithIndex(int slotIndex)
	{
		// Any out-of-range index, including a negative one, gives -1.
		return slotIndex >= 0 && slotIndex < PlayerData.saveSlotsIDs.Count ? PlayerData.saveSlotsIDs[slotIndex] : -1;
	}

	private void UpdateProfilesList()
	{
		// Updating all profiles buttons
		int slotIndex = 0;
		// Example: with two saved slots and four buttons, buttons 0 and 1 get their slot IDs,
		// button 2 gets the key -1, and button 3 gets no key because -1 is already taken.
		profilesWithSlotID.Clear();
		foreach(GameObject profileButton in profilesButtons)
		{			
			int saveSlotID = GetSlotIDWithIndex(slotIndex);
			
			if(!profilesWithSlotID.ContainsKey(saveSlotID))
				profilesWithSlotID.Add(saveSlotID, profileButton);

			if(!profilesDisplays.ContainsKey(profileButton))
				profilesDisplays.Add(profileButton, new ProfileDisplays(profileButton.GetComponentsInChildren<PlayerDataDisplay>(true)));

			// For each profile, we fix the displays to the right save slot
			foreach(PlayerDataDisplay display in profilesDisplays[profileButton].displays)
			{
				// The button's own display is left unbound.
				if(display.gameObject != profileButton)
					display.fixedSaveSlotID = saveSlotID;
			}

			slotIndex++;
		}
	}

	private void OnGetBackToTitleScreen()
	{
		if(Game.inProfileSelectionScreen)
		{
			agenda.LeaveProfileSelectionScreen();
		}
		else
		{				
			agenda.FadeToTitleScreen();
		}
	}

	private void OnNumberOfProfilesChanged(PlayerDataProperty property)
	{
		UpdateProfilesList();
	}
}
