/*
 * A Unity component holding one selected DeployedUnit, or null when none is selected.
 */
using UnityEngine;

public class SelectedUnitBehavior : MonoBehaviour
{

  private DeployedUnit selectedUnit = null;

  public void setSelectedUnit (DeployedUnit unit)
  {
    selectedUnit = unit;
  }

  public DeployedUnit getSelectedUnit ()
  {
    return selectedUnit;
  }

}
