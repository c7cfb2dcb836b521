using UnityEngine;

public class AcceptPromotionButton : TouchButtonLogic {
    public ProfilePageHandler profile;
    public TouchToZoomButton zoomButton;
    public AudioClip newRankJingle;

    protected override void TouchAction() {
        // Captured before the rank increments. At rank 3 this is 4, so bonus index 2 gets 5.
        int previousRankValue = Profile.rank + 1;

        // Rank 5 marks the game finished instead of incrementing the rank, but the bonus is still
        // granted.
        if (Profile.rank == 5) {
            Profile.justFinishedGame = true;

            // If the profile is not of rank 6 (for 6 is the end of the game) we want to display the new rank
        } else if (Profile.rank < 6) {
            DisplayNewRank();
            Profile.rank++;
        }

        // -2 because our rank value starts at one and we add nothing for the first rank.
        Profile.AddToBonus((Bonus)(previousRankValue - 2), 5);
    }

    public void DisplayNewRank() {
        Singleton<SoundManager>.Instance.PlayVfx(newRankJingle);
        zoomButton.StartZoomIn();
    }
}
