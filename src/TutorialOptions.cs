/*
 * A checkbox label that toggles Options.displayTutorial on touch, showing "[X] " or "[ ] " before
 * the checked or unchecked label. A toggle happens only when dragAndDrop allows moving and the
 * drag distance is under 0.05, so a drag is not taken as a tap.
 */
using UnityEngine;

public class TutorialOptions : TouchButtonLogic
{
  public string uncheckedLabel;
  public string checkedLabel;
  string label;
  public tk2dTextMesh labelTextMesh;
  public SimpleDragAndDrop dragAndDrop;

  bool isChecked()
  {
    return Options.displayTutorial;
  }
  void toggleCheck ()
  {
    Options.displayTutorial = !Options.displayTutorial;
    UpdateLabel();
  }
  
  void Start ()
  {
    label = isChecked() ? checkedLabel : uncheckedLabel;
    UpdateLabel();
  }

  void UpdateLabel ()
  {
    label = isChecked() ? checkedLabel : uncheckedLabel;
    labelTextMesh.text = (isChecked() ? "[X] " : "[ ] ") + label;
  }

  protected override void TouchAction ()
  {
    if (dragAndDrop.canBeMovedAround && dragAndDrop.DragDistance() < 0.05f)
    {
      toggleCheck();
    }
  }
}
