/*
 * Routes unit commands through one authority. On the server each request is applied locally and,
 * for state changes, broadcast to clients as a packet; on a client it is only serialized into a
 * request packet for the server. Movement requests compute a path on the server and send the
 * unit's current position, angle and new path together, so clients resynchronize position as well
 * as route. deployUnit, moveTowardsTarget and updatePath only log an error when called on a
 * client.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Requests
{
    public static void moveUnit(int unitID, Vertex destination)
    {
        // Missile units ignore movement requests; the check runs before the server or client
        // branch.
        if (GameController.fromID(unitID).getClass().getClassType() == ClassType.Missile)
            return;
        if (NetworkManager.isServer())
        {
            Path p = PathFinding.findPath(GameController.fromID(unitID), destination);
            // With no path found, the unit keeps its current path and only a log message is
            // recorded for it.
            if (p == null)
            {
                NetworkManager.addToLog(unitID, "Unable to find path");
                return;
            }
            GameController.fromID(unitID).setPath(p);

            Buffer buffer = new Buffer(PacketCode.changePathAndPos);
            buffer.writeInt(unitID);
            buffer.writeVertex(GameController.fromID(unitID).getPosition());
            buffer.writeFloat(GameController.fromID(unitID).getAngle());
            buffer.writePath(p);

            NetworkManager.toClients(buffer);
        }
        else
        {
            Buffer buffer = new Buffer(PacketCode.requestMovement);
            buffer.writeInt(unitID);
            buffer.writeVertex(destination);
            NetworkManager.toServer(buffer);
        }
    }

    public static void changeTarget(int unitID, int targetID)
    {
        if (NetworkManager.isServer())
        {
            GameController.fromID(unitID).setTarget(GameController.fromID(targetID));
            Buffer buffer = new Buffer(PacketCode.changeTarget);
            buffer.writeInt(unitID);
            buffer.writeInt(targetID);
            NetworkManager.toClients(buffer);
        }
        else
        {
            Buffer buffer = new Buffer(PacketCode.requestChangeTarget);
            buffer.writeInt(unitID);
            buffer.writeInt(targetID);
            NetworkManager.toServer(buffer);
        }
    }

    public static void unitOrder(int unitID, string order)
    {
        if (GameController.fromID(unitID).getClass().getClassType() == ClassType.Missile)
            return;
        if (NetworkManager.isServer())
        {
            string res = Decoder.decode(GameController.fromID(unitID), order);
            // Orders are decoded only on the server; the Decoder reply is passed to addToLog for
            // this unit.
            NetworkManager.addToLog(unitID, res);
        }
        else
        {
            Buffer buffer = new Buffer(PacketCode.requestOrder);
            buffer.writeInt(unitID);
            buffer.writeString(order);
            NetworkManager.toServer(buffer);
        }
    }

    public static void deployUnit(int unitID, int moduleDataID, int storedUnitID)
    {
        if (NetworkManager.isServer())
        {
            // The deployment is applied on the server first, then the same three IDs are broadcast
            // to clients.
            GameController.fromID(unitID).deployUnit(moduleDataID, storedUnitID);
            Buffer buffer = new Buffer(PacketCode.deployUnit);
            buffer.writeInt(unitID);
            buffer.writeInt(moduleDataID);
            buffer.writeInt(storedUnitID);
            NetworkManager.toClients(buffer);
        }
        else
        {
            Debug.LogError("Clients cannot request missile fire");
        }
    }

    public static void moveTowardsTarget(int unitID, int targetID)
    {
        if (NetworkManager.isServer())
        {
            Path p = PathFinding.findPath(GameController.fromID(unitID), GameController.fromID(targetID).getPosition());
            if (p == null)
            {
                NetworkManager.addToLog(unitID, "Unable to find path");
                return;
            }
            // After the computed route, a waypoint bound to the target unit is appended.
            p.addEndWaypoint(new UnitWaypoint(GameController.fromID(targetID)));
            GameController.fromID(unitID).setPath(p);
            Buffer buffer = new Buffer(PacketCode.changePathAndPos);
            buffer.writeInt(unitID);
            buffer.writeVertex(GameController.fromID(unitID).getPosition());
            buffer.writeFloat(GameController.fromID(unitID).getAngle());
            buffer.writePath(p);

            NetworkManager.toClients(buffer);
        }
        else
        {
            Debug.LogError("Clients cannot request move toward targets");
        }
    }

    public static void updatePath(int unitID)
    {
        if (NetworkManager.isServer())
        {
            Path path = GameController.fromID(unitID).getPath();
            // Needs an existing path with at least one end waypoint. The end waypoints are reset,
            // and a new route is computed from the current position to the first one's vertex. The
            // old end waypoints are then reattached to the new path.
            List<Waypoint> endWaypoints = path.getEndWaypoints();
            foreach (Waypoint w in endWaypoints)
                w.resetInfo();
            Vertex destination = endWaypoints[0].getVertex();
            Path p = PathFinding.findPath(GameController.fromID(unitID), destination);
            if (p == null)
            {
                NetworkManager.addToLog(unitID, "Unable to find path");
                return;
            }
            p.addEndWaypoints(endWaypoints);
            GameController.fromID(unitID).setPath(p);
            Buffer buffer = new Buffer(PacketCode.changePathAndPos);
            buffer.writeInt(unitID);
            buffer.writeVertex(GameController.fromID(unitID).getPosition());
            buffer.writeFloat(GameController.fromID(unitID).getAngle());
            buffer.writePath(p);

            NetworkManager.toClients(buffer);
        }
        else
        {
            Debug.LogError("Clients cannot request path updates");
        }
    }
}
