/*
 * A Unity component on a unit's GameObject that passes left clicks, and right-button presses while
 * the pointer is over it, to GameController with its DeployedUnit.
 */
using UnityEngine;

public class UnitBehavior : MonoBehaviour
{

  DeployedUnit unit;

  void OnMouseDown ()
  {
    GameController.leftClick (unit);
  }

  void OnMouseOver ()
  {
    if (Input.GetMouseButtonDown (1)) {
      GameController.rightClick (unit);
    }
  }

  public void setUnit (DeployedUnit unit)
  {
    this.unit = unit;
  }
}
