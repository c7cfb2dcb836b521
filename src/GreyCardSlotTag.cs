using UnityEngine;

/// <summary>
/// Marks one slot (a child object) of a report card: its cover or the page that shows its action.
/// </summary>
public class GreyCardSlotTag : MonoBehaviour
{
	public enum SlotType
	{
		ReportStart,
		Buy,
		Sell
	}

	public SlotType type;
}
