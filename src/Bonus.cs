// Index of each bonus in Profile.bonuses (the first five in the order of the 1.0 saves).
public enum Bonus
{
	Speed,
	Multiplicator,
	Cards,
	Auto,
	Continue,
	Video
}
