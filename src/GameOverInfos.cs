/*
 * Fills the game-over summary on enable: the level badge, the best streak in place of %P, and any
 * levels past 8. Speed 11 shows sprite 8 and '+3'.
 */
using UnityEngine;

public class GameOverInfos : MonoBehaviour {
	
	public SpriteRenderer level;
	public tk2dTextMesh infos;
	public tk2dTextMesh offset;
	
	public Sprite[] levelSprites;
	
	void OnEnable()
	{
		int speedLevel = Singleton<GameManager>.Instance.speedLevel;
		level.sprite = levelSprites[Mathf.Clamp(speedLevel, 0, 8)];
		
		infos.text = I2.Loc.LocalizationManager.GetTermTranslation("GAME OVER - Correct cards in a row").Replace("%P",Singleton<GameManager>.Instance.maxConsecutiveCorrectCards.ToString());
					
		offset.text = speedLevel > 8 ? "+"+(speedLevel - 8) : string.Empty;
	}
	
}
