// Stand-in for the game's master server: a console program that lists game servers to clients.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine.Networking;

public static class MasterServer
{
  public static void Main ()
  {
    NetworkTransport.Init ();
    ConnectionConfig config = new ConnectionConfig ();
    config.AddChannel (QosType.ReliableSequenced);
    int host = NetworkTransport.AddHost (new HostTopology (config, 64), 49610);
    string bind = Environment.GetEnvironmentVariable ("NETWORK_BIND_ADDRESS");
    Console.WriteLine ("master server listening on " + (string.IsNullOrEmpty (bind) ? "127.0.0.1" : bind) + ":49610");

    List<KeyValuePair<string, int>> servers = new List<KeyValuePair<string, int>> ();
    byte[] bytes = new byte[1024];
    while (true) {
      int hostId, connectionId, channelId, size;
      byte err;
      NetworkEventType ev = NetworkTransport.Receive (out hostId, out connectionId, out channelId, bytes, bytes.Length, out size, out err);
      if (ev == NetworkEventType.Nothing) {
        Thread.Sleep (5);
        continue;
      }
      string address;
      int port;
      NetworkTransport.GetConnectionInfo (hostId, connectionId, out address, out port, out err);
      string peer = address + ":" + port;
      if (ev == NetworkEventType.ConnectEvent) {
        Console.WriteLine ("connected " + peer + " (connection " + connectionId + ")");
        continue;
      }
      try {
        Buffer buffer = new Buffer (bytes);
        int code = buffer.readInt ();
        if ((PacketCode)code != PacketCode.isServer) {
          Console.WriteLine ("ignored packet " + (PacketCode)code + " from " + peer);
          continue;
        }
        if (buffer.readBool ()) {
          KeyValuePair<string, int> server = new KeyValuePair<string, int> (address, port);
          if (!servers.Contains (server)) servers.Add (server);
          Console.WriteLine ("server registered " + peer);
        } else {
          foreach (KeyValuePair<string, int> server in servers) {
            Buffer answer = new Buffer (PacketCode.ServerAvailable);
            answer.writeString (server.Key);
            answer.writeInt (server.Value);
            NetworkTransport.Send (host, connectionId, 0, answer.getArray (), answer.getLength (), out err);
          }
          Console.WriteLine ("client " + peer + " given " + servers.Count + " server(s)");
        }
      }
      catch (Exception e) {
        Console.WriteLine ("bad packet from " + peer + ": " + e.Message);
      }
    }
  }
}
