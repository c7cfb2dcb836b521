/*
 * Cycles the profile's tie index on touch, wrapping to 0: with 3 ties, it goes 0, 1, 2, 0.
 */
using UnityEngine;

public class TieColorButton : TouchButtonLogic {
		
	protected override void TouchAction() {
		if(Profile.tieIndex + 1 < Presets.numberOfTies)
		{
			Profile.tieIndex++;
		}
		else
		{
			Profile.tieIndex = 0;
		}
	}
}
