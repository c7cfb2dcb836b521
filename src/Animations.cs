// Values of the animators' "State" integer.
public static class Animations
{
	public enum States
	{
		IDLE,
		UPDATE,
		BREAK
	}
}
