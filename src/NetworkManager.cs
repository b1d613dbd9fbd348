/*
 * Static networking layer over Unity's low-level NetworkTransport, shared by the whole process.
 * initConnection has to run first: it sets up one reliable sequenced channel, opens the local host
 * and connects to the master server, and indicateIsServer then reports this instance's role there.
 * manageNetworkInputs handles one received event per call, telling master server, game server and
 * clients apart by connection ID. It hands data to decode, which dispatches on the leading packet
 * code.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;


public abstract class NetworkManager
{
	private static bool isAServer = true;
	private static bool connectedToMasterServer = false;
	private static bool connectedToServer = false;

	private static bool connectingToMasterServer = false;
	private static bool connectingToServer = false;

	private static int selfChannelID;
	private static int hostID;
	/// <summary>
	/// Client connection IDs, created by indicateIsServer(true) or lazily by toClients.
	/// </summary>
	private static List<int> clientIDs;
	private static int serverID;
	private static int masterServerID;

	public static void initConnection()
	{
		NetworkTransport.Init();
		ConnectionConfig config = new ConnectionConfig();
		// Every send here uses this one channel, so packets arrive reliably and in order.
		selfChannelID = config.AddChannel(QosType.ReliableSequenced);

		HostTopology topology = new HostTopology(config, 64);

		// The host listens on port 49611 with room for 64 connections, as set by the topology
		// above.
		hostID = NetworkTransport.AddHost(topology, 49611);

		byte err;
		// The master server address comes from the MASTER_SERVER_ADDRESS environment variable,
		// with a fixed fallback when it is unset.
		masterServerID = NetworkTransport.Connect(hostID, System.Environment.GetEnvironmentVariable("MASTER_SERVER_ADDRESS") ?? "203.0.113.10", 49610, 0, out err);
	}

	public static void indicateIsServer(bool value)
	{
		isAServer = value;

		Buffer buffer = new Buffer(PacketCode.isServer);
		buffer.writeBool(value);

		byte err;
		NetworkTransport.Send(hostID, masterServerID, selfChannelID, buffer.getArray(), buffer.getLength(), out err);

		// Choosing the server role starts a fresh client list, dropping any IDs gathered before.
		if(value)
			clientIDs = new List<int>();
	}

	public static void manageNetworkInputs()
	{
		int recConnexionId;
		int recHostId;
		int recChanelId;
		byte[]recBuffer = new byte[Constants.BUFFER_SIZE];
		int bufferSize = Constants.BUFFER_SIZE;
		int dataSize;
		byte err;
		// Receive returns at most one event, so the caller has to keep calling this method to
		// drain incoming traffic.
		switch (NetworkTransport.Receive(out recHostId, out recConnexionId, out recChanelId, recBuffer, bufferSize, out dataSize, out err))
		{
		case NetworkEventType.ConnectEvent:  // a player or a server has just connected
		// Any connection that is neither the master server nor the game server counts as a client.
		if(recConnexionId == masterServerID)
		{
			Debug.Log("Connected to master server");
			connectedToMasterServer = true;
		}
		else if(recConnexionId == serverID)
		{
			Debug.Log("Connected to server");
			connectedToServer = true;
			Immortal.startGame();
		}
		else // a player has just connected to us
		{
			Debug.Log("Client is connected");
			// Needs clientIDs to exist already, created by indicateIsServer(true) or toClients.
			clientIDs.Add(recConnexionId);
		}
		break;

		case NetworkEventType.DataEvent:
		// The received array is wrapped without copying, and reading starts at its packet code.
		Buffer buffer = new Buffer(recBuffer);
		decode(buffer);
		break;

		case NetworkEventType.DisconnectEvent:
		if(recConnexionId == masterServerID)
		{
			Debug.Log("Disconnected from master server");
			connectedToMasterServer = false;
		}
		else if(recConnexionId == serverID)
		{
			Debug.Log("Disconnected from server");
			// Clearing connectingToServer lets connectToServer try again.
			connectingToServer = false;
			connectedToServer = false;
		}
		else
		{
			clientIDs.Remove(recConnexionId);
		}
		break;

	}
}

	/// <summary>
	/// Reads fields in exactly the order the sender wrote them; an unknown code leaves the rest
	/// unread. Packets about existing units are skipped with a warning when the unit ID is unknown,
	/// but only after all their fields are read. Request packets go to Requests without that check.
	/// </summary>
	private static void decode(Buffer buffer)
	{
		int code = buffer.readInt();
		switch((PacketCode)code)
		{
			case PacketCode.Message:
				string message = buffer.readString();
				Debug.Log(message);
				break;

			case PacketCode.ServerAvailable:
				string ip = buffer.readString();
				int port = buffer.readInt();
				Debug.Log("Game server available at " + ip + ":" + port);
				Immortal.addServerToList(ip, port);
				break;

			case PacketCode.removePath:
				int unitID = buffer.readInt();
				if(GameController.fromID(unitID) == null)
				{
					Debug.LogWarning("Unknown unit id");
					break;
				}
				GameController.fromID(unitID).removePath();
				break;

			case PacketCode.changePathAndPos:
				unitID = buffer.readInt();
				Vertex newPosition = buffer.readVertex();
				float angle = buffer.readFloat();
				Path newPath = buffer.readPath();
				Debug.Log("New path & pos received");
				if(GameController.fromID(unitID) == null)
				{
					Debug.LogWarning("Unknown unit id");
					break;
				}
				GameController.fromID(unitID).setPosition(newPosition);
				GameController.fromID(unitID).setAngle(angle);
				GameController.fromID(unitID).setPath(newPath);
				break;

			case PacketCode.changeTarget:
				unitID = buffer.readInt();
				int targetID = buffer.readInt();
				Debug.Log("New target received");
				if(GameController.fromID(unitID) == null)
				{
					Debug.LogWarning("Unknown unit id");
					break;
				}
				GameController.fromID(unitID).setTarget(GameController.fromID(targetID));
				break;

			case PacketCode.deployUnit:
				unitID = buffer.readInt();
				int moduleID = buffer.readInt();
				int storedUnitID = buffer.readInt();
				Debug.Log("Unit deployed");
				if(GameController.fromID(unitID) == null)
				{
					Debug.LogWarning("Unknown unit id");
					break;
				}
				GameController.fromID(unitID).deployUnit(moduleID, storedUnitID);
				break;

			case PacketCode.requestMovement:
				unitID = buffer.readInt();
				Vertex destination = buffer.readVertex();
				Debug.Log("Movement requested");
				Requests.moveUnit(unitID, destination);
				break;

			case PacketCode.requestChangeTarget:
				unitID = buffer.readInt();
				targetID = buffer.readInt();
				Debug.Log("Target change requested");
				Requests.changeTarget(unitID, targetID);
				break;

			case PacketCode.requestOrder:
				unitID = buffer.readInt();
				string order = buffer.readString();
				Debug.Log("Order requested");
				Requests.unitOrder(unitID, order);
				break;

		}
	}

	public static void connectToServer(string ip, int port)
	{
		// Calls while an attempt is pending are ignored; the flag is cleared only when the server
		// disconnects.
		if(connectingToServer)
			return;

		byte err;
		// manageNetworkInputs compares incoming connection IDs with this serverID.
		serverID = NetworkTransport.Connect(hostID, ip, port, 0, out err);
		connectingToServer = true;
	}

	public static bool isServer()
	{
		return isAServer;
	}
	public static bool isConnectedToMasterServer()
	{
		return connectedToMasterServer;
	}
	public static bool isConnectedToServer()
	{
		return connectedToServer;
	}

	public static void toServer(Buffer buffer)
	{
		byte err;
		NetworkTransport.Send(hostID, serverID, selfChannelID, buffer.getArray(), buffer.getLength(), out err);
	}

	public static void toClients(Buffer buffer)
	{
		// Creating an empty list here makes a call made before any client list exists send
		// nothing.
		if(clientIDs == null)
		{
			clientIDs = new List<int>();
		}
		byte err;
		foreach(int id in clientIDs)
		{
			NetworkTransport.Send(hostID, id, selfChannelID, buffer.getArray(), buffer.getLength(), out err);
		}
	}

	public static void addToLog(int unitID, string message)
	{
		Debug.Log("Log message : " + message);
	}


}
