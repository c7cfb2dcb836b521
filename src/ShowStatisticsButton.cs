using UnityEngine;

/// <summary>
/// Shows or hides the statistics.
/// </summary>
public class ShowStatisticsButton : MonoBehaviour
{
	public GameObject statistics;

	public void toggleDisplay()
	{
		statistics.SetActive(!statistics.activeSelf);
	}
}
