using UnityEngine;

/// <summary>
/// The new rank's paper, and the reset page it can lead to.
/// </summary>
public class NewRankTutorial : MonoBehaviour
{
	public GameObject paper;
	public GameObject resetPage;

	public void MoveOutPaper()
	{
		paper.SetActive(false);
		resetPage.SetActive(false);
	}

	public void ShowResetPage()
	{
		resetPage.SetActive(true);
	}
}
