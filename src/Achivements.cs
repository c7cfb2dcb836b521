/// <summary>
/// An enum of achievement identifiers, valued from zero upward.
/// </summary>
public enum Achivements
{
	BillionaireBoysClub,
	Sexyllionaire,
	Rank
}
