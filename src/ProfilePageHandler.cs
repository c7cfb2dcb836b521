using UnityEngine;

/// <summary>
/// The profile page: offers the promotion once the money earned reaches the next limit, below the last rank
/// (6), and stamps the profile when the game is finished, then shows the magazine.
/// </summary>
public class ProfilePageHandler : MonoBehaviour
{
	public GameObject acceptPromotionButton;
	public EndGameMagazine magazine;

	void OnEnable()
	{
		Profile.JustFinishedGame.onPropertyValueChangedEvent += OnJustFinishedGame;
	}

	void OnDisable()
	{
		Profile.JustFinishedGame.onPropertyValueChangedEvent -= OnJustFinishedGame;
	}

	// The last promotion (accepted at rank 5) finishes the game: the profile reaches the end rank, 6.
	void OnJustFinishedGame(PlayerDataProperty property)
	{
		if(Profile.justFinishedGame && Profile.rank == 5)
		{
			Profile.rank = 6;
		}
	}

	void Update()
	{
		acceptPromotionButton.SetActive(Profile.rank < 6 && !Profile.justFinishedGame && Profile.moneyEarned >= Profile.nextPromotionLimit);
	}

	public void StartStampAnimation()
	{
		GetComponent<Animator>().SetTrigger("Stamp");
	}

	// The stamp clip's last event.
	void OnStampAnimationEnded()
	{
		magazine.ShowMenu(magazine.menuPages[0]);
	}
}
