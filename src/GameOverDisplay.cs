/*
 * Slides in a game-over panel and fills its explanation with a localized message chosen by how the
 * game ended: a wrong buy, a wrong pass, or reaching the card limit. Event handlers are held only
 * while the component is enabled. DisplayGameOver and HideGameOver drive the Animator triggers and
 * the skip object together.
 */
using UnityEngine;

public class GameOverDisplay : MonoBehaviour {
	
	public tk2dTextMesh explanations;
	
	public string buyErrorText;
	
	public string notBuyErrorText;
	
	public string burnoutText;
		
	public GameObject skip;
	
	Animator animator;
	
		
	void Start () {
		// The Animator is cached here, so DisplayGameOver needs Start to have run.
		animator = gameObject.GetComponent<Animator>();
	}
	
	void SetScaleForOrthographicSize()
	{
		
		// Widens only the x scale for a camera at 180 pixels per meter; any other value resets all
		// axes to 1.
		if(FindObjectOfType<tk2dCamera>().CameraSettings.orthographicPixelsPerMeter == 180f)
		{
			transform.localScale = new Vector3(1.12f,transform.localScale.y,transform.localScale.z);		
		}
		else
		{
			transform.localScale = new Vector3(1f,1f,1f);
		}
	}
	
	
	void OnEnable()
	{
		EventManager.onGameOverEvent += GameIsOver;
		EventManager.onPlayerMadeTheWrongDecisiveChoiceEvent += PlayerMadeTheWrongDecisiveChoice;
		EventManager.onLimitOfCardsReached += LimitOfCardsReached;
	}
	
	void OnDisable()
	{
		EventManager.onGameOverEvent -= GameIsOver;
		EventManager.onPlayerMadeTheWrongDecisiveChoiceEvent -= PlayerMadeTheWrongDecisiveChoice;
		EventManager.onLimitOfCardsReached -= LimitOfCardsReached;
	}
	
	void SetExplanationText(string text)
	{
		explanations.text = text;
	}
	
	void LimitOfCardsReached()
	{
		SetExplanationText(I2.Loc.LocalizationManager.GetTermTranslation(burnoutText));
	}
	
	void PlayerMadeTheWrongDecisiveChoice(bool userWasBuying, Card card)
	{
		if(userWasBuying)
		{
			SetExplanationText(I2.Loc.LocalizationManager.GetTermTranslation(buyErrorText));
		}
		else
		{
			SetExplanationText(I2.Loc.LocalizationManager.GetTermTranslation(notBuyErrorText));
		}
	}
	
	
	void GameIsOver(int speedLevel, bool byUser)
	{
		DisplayGameOver();
	}
	
	public void DisplayGameOver()
	{
		animator.SetTrigger("MoveIn");
		skip.SetActive(true);
	}
	
	public void HideGameOver()
	{
		animator.SetTrigger("MoveOut");
		skip.SetActive(false);
	}
	
	
}
