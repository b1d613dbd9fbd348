// Stand-in for the game engine's transport (UnityEngine.Networking): real UDP datagrams on this machine.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace UnityEngine.Networking
{
  public enum QosType { ReliableSequenced }

  public enum NetworkEventType { DataEvent, ConnectEvent, DisconnectEvent, Nothing }

  public class ConnectionConfig
  {
    private int channels;

    /// <summary>
    /// The QoS is ignored and the channel number is used nowhere, so datagrams may be lost,
    /// duplicated or reordered. Unity's ReliableSequenced delivers every message, in order.
    /// </summary>
    public byte AddChannel (QosType qos) { return (byte)channels++; }
  }

  public class HostTopology
  {
    /// <summary>
    /// Both arguments are dropped, so no connection limit applies. Unity refuses connections past
    /// maxDefaultConnections.
    /// </summary>
    public HostTopology (ConnectionConfig config, int maxDefaultConnections) { }
  }

  public static class NetworkTransport
  {
    // Datagram kinds: first byte of every datagram, the payload follows.
    private const byte KindConnect = 1, KindAccept = 2, KindData = 3;

    private class Connection { public int id; public IPEndPoint endPoint; public bool connected; }

    private class Host
    {
      public Socket socket;
      public int nextConnectionId = 1;
      public Dictionary<int, Connection> byId = new Dictionary<int, Connection> ();
      public Dictionary<IPEndPoint, Connection> byEndPoint = new Dictionary<IPEndPoint, Connection> ();

      public Connection add (IPEndPoint endPoint)
      {
        Connection c = new Connection { id = nextConnectionId++, endPoint = endPoint };
        byId[c.id] = c;
        byEndPoint[endPoint] = c;
        return c;
      }
    }

    private struct Event { public NetworkEventType type; public int hostId, connectionId; public byte[] data; }

    private static readonly List<Host> hosts = new List<Host> ();
    private static readonly Queue<Event> events = new Queue<Event> ();

    public static void Init () { }

    public static int AddHost (HostTopology topology, int port)
    {
      string bind = Environment.GetEnvironmentVariable ("NETWORK_BIND_ADDRESS");
      // Binds to loopback unless NETWORK_BIND_ADDRESS is set. Unity's AddHost without an address
      // listens on every interface.
      IPAddress address = IPAddress.Parse (string.IsNullOrEmpty (bind) ? "127.0.0.1" : bind);
      Socket socket = new Socket (AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
      socket.Bind (new IPEndPoint (address, port));
      socket.Blocking = false;
      hosts.Add (new Host { socket = socket });
      return hosts.Count - 1;
    }

    public static int Connect (int hostId, string address, int port, int exceptionConnectionId, out byte error)
    {
      error = 1;
      if (hostId < 0 || hostId >= hosts.Count) return 0;
      IPAddress ip;
      if (!IPAddress.TryParse (address, out ip)) ip = Array.Find (Dns.GetHostAddresses (address), a => a.AddressFamily == AddressFamily.InterNetwork);
      Connection c = hosts[hostId].add (new IPEndPoint (ip, port));
      error = sendDatagram (hosts[hostId], c.endPoint, KindConnect, null, 0) ? (byte)0 : (byte)1;
      return c.id;
    }

    public static bool Send (int hostId, int connectionId, int channelId, byte[] buffer, int size, out byte error)
    {
      Connection c;
      error = 2;
      if (hostId < 0 || hostId >= hosts.Count || !hosts[hostId].byId.TryGetValue (connectionId, out c)) return false;
      error = sendDatagram (hosts[hostId], c.endPoint, KindData, buffer, size) ? (byte)0 : (byte)1;
      return error == 0;
    }

    public static void GetConnectionInfo (int hostId, int connectionId, out string address, out int port, out byte error)
    {
      Connection c;
      address = ""; port = 0; error = 2;
      if (hostId < 0 || hostId >= hosts.Count || !hosts[hostId].byId.TryGetValue (connectionId, out c)) return;
      address = c.endPoint.Address.ToString (); port = c.endPoint.Port; error = 0;
    }

    /// <summary>
    /// No DisconnectEvent is ever produced and channelId is always 0. A truncated message reports
    /// error 1, not Unity's MessageToLong.
    /// </summary>
    public static NetworkEventType Receive (out int hostId, out int connectionId, out int channelId, byte[] buffer, int bufferSize, out int receivedSize, out byte error)
    {
      for (int h = 0; h < hosts.Count; h++) poll (h);
      hostId = connectionId = channelId = receivedSize = 0;
      error = 0;
      if (events.Count == 0) return NetworkEventType.Nothing;
      Event e = events.Dequeue ();
      hostId = e.hostId;
      connectionId = e.connectionId;
      if (e.data != null) {
        receivedSize = Math.Min (e.data.Length, bufferSize);
        Array.Copy (e.data, buffer, receivedSize);
        if (receivedSize < e.data.Length) error = 1;
      }
      return e.type;
    }

    private static bool sendDatagram (Host host, IPEndPoint to, byte kind, byte[] payload, int size)
    {
      byte[] datagram = new byte[1 + size];
      datagram[0] = kind;
      if (size > 0) Array.Copy (payload, 0, datagram, 1, size);
      try { host.socket.SendTo (datagram, to); return true; }
      catch (SocketException) { return false; }
    }

    private static void poll (int hostId)
    {
      Host host = hosts[hostId];
      byte[] datagram = new byte[65536];
      while (true) {
        EndPoint from = new IPEndPoint (IPAddress.Any, 0);
        int n;
        try {
          if (host.socket.Available == 0) return;
          n = host.socket.ReceiveFrom (datagram, ref from);
        }
        catch (SocketException e) {
          if (e.SocketErrorCode == SocketError.ConnectionReset) continue;
          return;
        }
        if (n < 1) continue;
        IPEndPoint endPoint = (IPEndPoint)from;
        Connection c;
        if (!host.byEndPoint.TryGetValue (endPoint, out c)) c = host.add (endPoint);
        if (!c.connected) {
          c.connected = true;
          events.Enqueue (new Event { type = NetworkEventType.ConnectEvent, hostId = hostId, connectionId = c.id });
        }
        if (datagram[0] == KindConnect)
          sendDatagram (host, endPoint, KindAccept, null, 0);
        else if (datagram[0] == KindData) {
          byte[] data = new byte[n - 1];
          Array.Copy (datagram, 1, data, 0, n - 1);
          events.Enqueue (new Event { type = NetworkEventType.DataEvent, hostId = hostId, connectionId = c.id, data = data });
        }
      }
    }
  }
}
