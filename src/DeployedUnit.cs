/*
 * A unit on the map, tied to a Unity GameObject whose sprite, selection marker and three child
 * line renderers draw it. setPath starts motion and stop ends it. move advances the position
 * toward the path's next waypoint, turning at the engine's angular speed and easing speed toward
 * targetSpeed. fire only queues missile and target pairs; updateFireMissiles later hands them to
 * the modules until each is launched. Positions are kept in meters and converted to game
 * coordinates for drawing.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeployedUnit : Unit
{

  bool selected;
  GameObject gameObject;
  LineRenderer pathLineRenderer;
  LineRenderer directionLineRenderer;
  LineRenderer targetLineRenderer;

  Path path;
  DeployedUnit target;
  bool isMoving = false;

  Vertex position;
  float angle;
  float currentSpeed = 0;
  float targetSpeed = 0;

  /// <summary>
  /// A scale factor shared by all units. staticScale changes it for units created later,
  /// scaleSprite changes one existing unit, and init applies it so a new unit matches the current
  /// zoom.
  /// </summary>
  static float currentScale = 1;

  List<Tuple<Class, DeployedUnit>> toBeFired;

  Dictionary<Country, Visibility> visibility;

  public DeployedUnit (Class unitClass, Vertex position) : base (unitClass)
  {
    this.position = position;
    this.init ();
  }

  public DeployedUnit (StoredUnit stored, Vertex position) : base (stored)
  {
    this.position = position;
    this.init ();
  }

  private void init ()
  {
    // A z of -10 sets the sprite's draw depth; lines use -5 and -11. The child LineRenderers are
    // taken by index, so the prefab's children must be ordered direction, target, path.
    gameObject = MonoBehaviour.Instantiate (GameController.getDefaultUnit (), Converter.metersToGameCoo (position).getVector (-10), Quaternion.identity) as GameObject;
    gameObject.GetComponent<SpriteRenderer> ().sprite = unitClass.getSprite (Visibility.Visible, getOwner ().getRelation (GameController.getPlayerCountry ()));
    gameObject.GetComponent<UnitBehavior> ().setUnit (this);
    gameObject.transform.FindChild ("Selection").gameObject.GetComponent<SpriteRenderer> ().sprite = unitClass.getSelection (Visibility.Visible, getOwner ().getRelation (GameController.getPlayerCountry ()));
    directionLineRenderer = gameObject.GetComponentsInChildren<LineRenderer> () [0];
    targetLineRenderer = gameObject.GetComponentsInChildren<LineRenderer> () [1];
    pathLineRenderer = gameObject.GetComponentsInChildren<LineRenderer> () [2];
    // setSelected uses pathLineRenderer, so it must run after the renderers are fetched.
    this.setSelected (false);
    visibility = new Dictionary<Country, Visibility> ();
    // Every country starts out with Visible.
    foreach (Country country in GameController.getCountries()) {
      visibility.Add (country, Visibility.Visible);
    }
    toBeFired = new List<Tuple<Class, DeployedUnit>> ();

    gameObject.transform.localScale *= currentScale;
    pathLineRenderer.widthMultiplier *= currentScale;
    directionLineRenderer.widthMultiplier *= currentScale;
    targetLineRenderer.widthMultiplier *= currentScale;
  }

  public Vertex getPosition ()
  {
    return position;
  }

  public float getAngle ()
  {
    return angle;
  }

  public DeployedUnit getTarget ()
  {
    return target;
  }

  public Path getPath ()
  {
    return path;
  }

  public float getcurrentSpeed ()
  {
    return currentSpeed;
  }

  public void setSelected (bool selected)
  {
    this.selected = selected;
    this.gameObject.transform.FindChild ("Selection").gameObject.GetComponent<SpriteRenderer> ().enabled = selected;
    this.pathLineRenderer.enabled = selected && this.isMoving;
  }

  public static void staticScale (float amount)
  {
    currentScale *= amount;
  }

  public void scaleSprite (float amount)
  {
    this.gameObject.transform.localScale *= amount;
    this.pathLineRenderer.widthMultiplier *= amount;
    this.directionLineRenderer.widthMultiplier *= amount;
    this.targetLineRenderer.widthMultiplier *= amount;
  }

  /// <summary>
  /// The polyline starts at the current position and runs through each remaining waypoint, so it
  /// shortens as waypoints are passed.
  /// </summary>
  public void updatePathLine ()
  {
    if (!selected || !isMoving) {
      return;
    }
    List<Vertex> vertices = new List<Vertex> ();
    vertices.Add (position);
    foreach (Waypoint w in path.toList()) {
      vertices.Add (w.getVertex ());
    }   
    Vector3[] points = new Vector3[vertices.Count];
    for (int i = 0; i < vertices.Count; i++) {
      points [i] = Converter.metersToGameCoo (vertices [i]).getVector (-5);
    }
    pathLineRenderer.numPositions = vertices.Count;
    pathLineRenderer.SetPositions (points);
    pathLineRenderer.enabled = true;
  }

  private void stop ()
  {
    path = null;
    isMoving = false;
    targetSpeed = 0;
    pathLineRenderer.enabled = false;
  }

  public void setPosition (Vertex newPosition)
  {
    position = newPosition;
  }

  public void setAngle (float angle)
  {
    this.angle = angle;
  }

  public void setPath (Path newPath)
  {
    path = newPath;
    isMoving = true;
    // The target speed comes from the first engine module; with no engine it is 0 and the unit
    // never speeds up.
    targetSpeed = modules.getMaxSpeed ();
  }

  public void removePath ()
  {
    stop ();
  }

  public void setTarget (DeployedUnit target)
  {
    this.target = target;
  }

  public void updateDirectionLine ()
  {
    directionLineRenderer.material = GameController.getRelationMaterial (getOwner ().getRelation (GameController.getPlayerCountry ()));
    directionLineRenderer.numPositions = 2;
    directionLineRenderer.SetPosition (0, Converter.metersToGameCoo (position).getVector (-11));
    // The angle is in radians. The end point lies along the heading at DIRECTION_LENGTH times
    // currentScale, so at scale 1 the line is 50 game units long.
    directionLineRenderer.SetPosition (1, (Converter.metersToGameCoo (position) + (new Vector (Mathf.Cos (angle), Mathf.Sin (angle), -2) * Constants.DIRECTION_LENGTH * currentScale)).getVector (-11));
  }

  public void updateTargetLine ()
  {
    targetLineRenderer.enabled = selected && target != null;
    if (!targetLineRenderer.enabled) {
      return;
    }
    targetLineRenderer.material = GameController.getRelationMaterial (getOwner ().getRelation (target.getOwner ()));
    targetLineRenderer.numPositions = 2;
    targetLineRenderer.SetPosition (0, Converter.metersToGameCoo (position).getVector (-11));
    targetLineRenderer.SetPosition (1, Converter.metersToGameCoo (target.position).getVector (-11));
  }

  public bool canFire (Class missileClass, int number)
  {
    return modules.canFire (missileClass, number);
  }

  public void fire (Class missileClass, int number)
  {
    // Each missile is queued separately with the target held now; a later setTarget does not
    // change entries already queued.
    for (int i = 0; i < number; i++)
      toBeFired.Add (new Tuple<Class, DeployedUnit> (missileClass, target));
  }

  public void deployUnit (int moduleDataID, int storedUnitID)
  {
    this.modules.deployUnit (moduleDataID, storedUnitID);
  }

  public void move (float delta)
  {
    // With no path the unit keeps drifting along its heading while it slows toward targetSpeed,
    // which stop set to 0.
    if (path == null) {
      updateSpeed (delta);
      position = position + new Vector (Mathf.Cos (angle), Mathf.Sin (angle), 0) * currentSpeed * delta;
      updateSprite ();
    } else {
      Vertex target = path.getNextWaypoint ().getVertex ();
      Vector positionToWaypoint = target - position;
      Vector targetDirection = new Vector (Mathf.Cos (angle), Mathf.Sin (angle), 0);

      // The turn is skipped when the unit already sits on the waypoint, so a zero vector is never
      // normalized.
      if (positionToWaypoint.x () != 0 || positionToWaypoint.y () != 0) {
        float deltaAngle = positionToWaypoint.angle (targetDirection);
        float rotationSpeed = modules.getAngularSpeed ();
        // If the remaining turn fits in this step, the heading snaps onto the waypoint direction:
        // acos of the normalized x gives 0 to pi and the sign of y picks the half. For example,
        // direction (0,-1) gives -pi/2.
        if (Mathf.Abs (deltaAngle) < rotationSpeed * delta) {
          angle = Mathf.Acos (positionToWaypoint.normalized ().x ()) * Mathf.Sign (positionToWaypoint.normalized ().y ());
        } else if (deltaAngle > 0) {
          angle -= rotationSpeed * delta;
        } else {
          angle += rotationSpeed * delta;
        }
      }


      updateSpeed (delta);
      float wantedDistance = currentSpeed * delta;
      // If this step would reach or pass the waypoint, the unit lands exactly on it and the
      // waypoint is removed. For example, speed 10 and delta 0.5 give 5 m, which reaches a
      // waypoint 4 m away. Otherwise the unit moves along its heading, not straight at the
      // waypoint.
      if (wantedDistance >= positionToWaypoint.norm ()) {
        path.removeFirstWaypoint ();
        position = target;
        if (path.size () == 0) {
          // After the last waypoint the path is cleared and the target speed drops to 0, so the
          // unit then slows down on its current heading.
          stop ();
        }
      } else {
        position = position + new Vector (Mathf.Cos (angle), Mathf.Sin (angle), 0) * wantedDistance;
      }

      updateSprite ();
    }
  }

  private void updateSpeed (float delta)
  {
    float acceleration = modules.getAcceleration ();
    // When within one step of the target speed, the speed snaps to it instead of oscillating. For
    // example, acceleration 2, delta 0.5 and speed 9.5 with target 10 give 10.
    if (Mathf.Abs (currentSpeed - targetSpeed) <= acceleration * delta) {
      currentSpeed = targetSpeed;
    } else if (currentSpeed < targetSpeed) {
      currentSpeed += acceleration * delta;
    } else {
      currentSpeed -= acceleration * delta;
    }
  }

  private void updateSprite ()
  {  
    gameObject.transform.position = Converter.metersToGameCoo (position).getVector (-10);
  }

  public void updateFireMissiles ()
  {
    // Removals are collected first because the list cannot change while it is enumerated. Each
    // pair stays queued until some launcher fires it.
    List<Tuple<Class, DeployedUnit>> toBeRemoved = new List<Tuple<Class, DeployedUnit>> ();
    foreach (Tuple<Class, DeployedUnit> tp in toBeFired) {
      if (modules.tryToFire (tp._1, tp._2)) {
        toBeRemoved.Add (tp);
      }
    }
    foreach (Tuple<Class, DeployedUnit> tp in toBeRemoved) {
      toBeFired.Remove (tp);
    }
  }

  public void checkPathOutdated ()
  {
    if (path == null)
      return;

    // This only requests a new path through Requests; the current path stays in use until it is
    // replaced.
    if (path.isOutdated ()) {
      Requests.updatePath (getID ());
    }
  }
}
