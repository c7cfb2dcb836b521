/*
 * A menu option that triggers a partial game over when clicked.
 */
using UnityEngine;

public class QuitGameOption : PageOption
{
	public override void OnOptionButtonClicked(Menu gameMenu)
	{
		Singleton<GameManager>.Instance.PartialGameOver(true);
	}
}
