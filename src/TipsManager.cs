/*
 * Loads three localized lists (game tips, fun facts and quotes) and, each time the object is
 * enabled, shows one entry and advances a rotation kept in Profile.tips. Profile.tips holds [type,
 * gameTipId, funFactsId, quotesId]. DisplayNextTip reads it, clamps the indices to the current
 * list sizes, shows the chosen category, moves that category's index on and writes the array back.
 * LoadTips must run first because the clamps use the list counts. The skip object is hidden on
 * enable and shown one second later, and disabling hides it and cancels the pending call.
 */
using System.Collections.Generic;
using UnityEngine;

public class TipsManager : MonoBehaviour
{
  public GameObject skip;
  public tk2dTextMesh tipsTextMesh;
  public List<string> gameTips = new List<string>();
  public List<string> funFacts = new List<string>();
  public List<string> quotes = new List<string>();
  public string gameTipsListTerm = "TIPS - GAME TIPS - List";
  public string funFactsListTerm = "TIPS - FUN FACTS - List";
  public string quotesListTerm = "TIPS - QUOTES - List";

  private void OnEnable()
  {
    skip.SetActive(false);
    LoadTips();
    DisplayNextTip();
    Invoke ("DisplaySkip", 1);
  }
  void DisplaySkip()
  {
    skip.SetActive(true);
  }
  private void OnDisable()
  {
    skip.SetActive(false);
    CancelInvoke();
  }

  void LoadTips()
  {
    string _gameTipsList = I2.Loc.LocalizationManager.GetTermTranslation(gameTipsListTerm);
    string _funFactsList = I2.Loc.LocalizationManager.GetTermTranslation(funFactsListTerm);
    string _quotesList = I2.Loc.LocalizationManager.GetTermTranslation(quotesListTerm);

    // Each line of the translation becomes one entry. A trailing newline would add an empty last
    // entry.
    gameTips = new List<string>(_gameTipsList.Split ('\n'));
    funFacts = new List<string>(_funFactsList.Split ('\n'));
    quotes = new List<string>(_quotesList.Split ('\n'));

    for (int i = 0; i < quotes.Count; i++)
    {
      // For example, "Stay calm|Someone" becomes "\"Stay calm\"\n - Someone": an opening quote is
      // added, and the bar turns into a closing quote, a newline and a dash.
      quotes[i] = '"' + quotes[i].Replace("|", '"' + "\n - ");
    }
  }

  string GetTip(string term)
  {
    return term;
  }
  string GetTitle(string term)
  {
    return I2.Loc.LocalizationManager.GetTermTranslation(term);
  }

  void DisplayNextTip()
  {
    // The array needs at least four elements. Only indices 0 to 3 are read.
    int[] tipsArray = Profile.tips;
    int type = tipsArray[0];
    // Clamping keeps stored indices valid if a translation now has fewer lines. Split returns at
    // least one element, so the upper bound is never negative.
    int gameTipId = Mathf.Clamp(tipsArray[1], 0, gameTips.Count - 1);
    int funFactsId = Mathf.Clamp(tipsArray[2], 0, funFacts.Count - 1);
    int quotesId = Mathf.Clamp(tipsArray[3], 0, quotes.Count - 1);

    // Fun facts and quotes need more than one entry. If they don't have it, the else branch shows
    // a game tip, but type still advances below.
    if (type == 1 && funFacts.Count > 1)
    {
      tipsTextMesh.text = GetTitle("TIPS - FUN FACTS - Title") + GetTip(funFacts[funFactsId]);
      // Wraps around. With 3 facts, index 2 goes back to 0.
      funFactsId = funFactsId < funFacts.Count - 1 ? funFactsId + 1 : 0;
    }
    else if (type == 2 && quotes.Count > 1)
    {
      tipsTextMesh.text = GetTitle("TIPS - QUOTES - Title") + GetTip(quotes[quotesId]);
      quotesId = quotesId < quotes.Count - 1 ? quotesId + 1 : 0;
    }
    else
    {
      tipsTextMesh.text = GetTitle("TIPS - GAME TIPS - Title") + GetTip(gameTips[gameTipId]);
      gameTipId = gameTipId < gameTips.Count - 1 ? gameTipId + 1 : 0;
    }
    // Type cycles 0, 1, 2, 0 whichever branch actually ran.
    type = type < 2 ? type + 1 : 0;
    
    Profile.tips = new int[] {type, gameTipId, funFactsId, quotesId};
  }
}
