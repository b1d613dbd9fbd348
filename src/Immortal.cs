/*
 * Persistent scene object that drives networking and scene changes. Start opens the connection and
 * keeps the object alive across scene loads, and Update pumps network input every frame. While the
 * client-start screen is active, OnGUI lists the known servers with Connect buttons. startClient
 * moves to the ClientStart scene only when connected to the master server, and startServer marks
 * this instance as server and loads the Game scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class Immortal : MonoBehaviour
{
    private static List<Tuple<string, int>> serverList = new List<Tuple<string, int>>();
    private static bool onClientStart = false;

    // Use this for initialization
    void Start()
    {
        NetworkManager.initConnection();
        DontDestroyOnLoad(this);
    }

    // Update is called once per frame
    void Update()
    {
        NetworkManager.manageNetworkInputs();
    }

    void OnGUI()
    {
        if (onClientStart)
        {
            for (int i = 0; i < serverList.Count; i++)
            {
                // One row per server, 50 pixels apart: address, port, then a Connect button for
                // that entry.
                GUI.Label(new Rect(300, 200 + i * 50, 150, 25), serverList[i]._1);
                GUI.Label(new Rect(500, 200 + i * 50, 150, 25), "" + serverList[i]._2);

                if (GUI.Button(new Rect(700, 200 + i * 50, 150, 25), "Connect"))
                    NetworkManager.connectToServer(serverList[i]._1, serverList[i]._2);
            }
        }
    }

    public void startClient()
    {
        if (NetworkManager.isConnectedToMasterServer())
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("ClientStart", UnityEngine.SceneManagement.LoadSceneMode.Single);
            NetworkManager.indicateIsServer(false);
            onClientStart = true;
        }
    }

    public static void addServerToList(string ip, int port)
    {
        serverList.Add(new Tuple<string, int>(ip, port));
    }

    public void startServer()
    {
        NetworkManager.indicateIsServer(true);
        startGame();
    }

    public static void startGame()
    {
        onClientStart = false;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game", UnityEngine.SceneManagement.LoadSceneMode.Single);
    }
}
