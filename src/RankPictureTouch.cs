/// <summary>
/// A touch button whose touch action is empty, so touching it does nothing.
/// </summary>
public class RankPictureTouch : TouchButtonLogic
{	
	protected override void TouchAction()
	{
	}
}
