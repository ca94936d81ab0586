/*
 * The back end of the connect menu; NetworkConnectMenuGUI on the same GameObject draws the screens
 * and calls this component to host, to connect, to fetch this game's host list from the master
 * server and to play now. Failures land in errorMessage, which the menu shows until the user closes
 * it. Once hosting or connected, the menu itself loads the lobby.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NetworkMultiplayerMenu : MonoBehaviour
{
    public string errorMessage = String.Empty;
    
    /// <summary>
    /// When set, the host list screen and play now leave out hosts that need NAT punchthrough.
    /// </summary>
    public bool filterNATHosts = false;
    
    /// <summary>
    /// The hosts of the last polled host list, and their indices in the order the list shows them:
    /// hosts with room first, the fuller ones first among them.
    /// </summary>
    public HostData[] hostData = new HostData[0];
    public List<int> sortedHostList = new List<int>();
    
    /// <summary>
    /// Unforced host list requests are sent at most this often, since the list screen asks on every
    /// OnGUI call.
    /// </summary>
    public float hostListRequestInterval = 3f;
    float lastHostListRequestTime = -1000f;
    
    /// <summary>
    /// Play now gives up (PlayNow returns "failed") when no host with a free slot is listed within
    /// this many seconds of its start.
    /// </summary>
    public float playNowWaitTime = 5f;
    public int tryingToConnectPlayNowNumber = 0;
    float playNowStartTime = -1f;
    bool playNowFailed = false;
    
    /// <summary>
    /// True from Connect until OnConnectedToServer or OnFailedToConnect (or a Disconnect).
    /// </summary>
    public bool nowConnecting
    {
        get { return Network.peerType == NetworkPeerType.Connecting; }
    }
    
    public int GetServerPort()
    {
        return NetworkSettings.serverPort;
    }
    
    public string GetGameName()
    {
        return NetworkSettings.gameName;
    }
    
    public void StartHost(int players, int port)
    {
        errorMessage = String.Empty;
        NetworkConnectionError error = Network.InitializeServer(players, port, false);
        if(error != NetworkConnectionError.NoError)
        {
            errorMessage = "Could not host on port " + port + ": " + error;
        }
    }
    
    public void Connect(string ip, int port, bool useNat)
    {
        Connect(new string[] { ip }, port, useNat);
    }
    
    /// <summary>
    /// useNat is the host's flag from the host list; the connection goes to the listed addresses
    /// either way.
    /// </summary>
    public void Connect(string[] ips, int port, bool useNat)
    {
        errorMessage = String.Empty;
        NetworkConnectionError error = Network.Connect(ips, port);
        if(error != NetworkConnectionError.NoError)
        {
            errorMessage = "Could not connect: " + error;
        }
    }
    
    void OnConnectedToServer()
    {
        errorMessage = String.Empty;
    }
    
    void OnFailedToConnect(NetworkConnectionError error)
    {
        errorMessage = "Could not connect to server: " + error;
    }
    
    public IEnumerator FetchHostList(bool force)
    {
        if(force || Time.time >= lastHostListRequestTime + hostListRequestInterval)
        {
            lastHostListRequestTime = Time.time;
            MasterServer.RequestHostList(NetworkSettings.gameName);
        }
        yield break;
    }
    
    public void TryPollDataAgain()
    {
        hostData = MasterServer.PollHostList();
        sortedHostList = new List<int>();
        for(int i = 0; i < hostData.Length; i++)
        {
            sortedHostList.Add(i);
        }
        sortedHostList.Sort(CompareHosts);
    }
    
    int CompareHosts(int a, int b)
    {
        bool aFull = hostData[a].connectedPlayers >= hostData[a].playerLimit;
        bool bFull = hostData[b].connectedPlayers >= hostData[b].playerLimit;
        if(aFull != bFull)
        {
            return aFull ? 1 : -1;
        }
        if(hostData[a].connectedPlayers != hostData[b].connectedPlayers)
        {
            return hostData[b].connectedPlayers - hostData[a].connectedPlayers;
        }
        return a - b;
    }
    
    /// <summary>
    /// Called on every OnGUI call of the play-now screen with the time it was opened. Joins the first
    /// listed host with a free slot, counting the tries; returns the status text to show, or
    /// "failed" once when no such host turned up within playNowWaitTime.
    /// </summary>
    public string PlayNow(float startTime)
    {
        if(startTime != playNowStartTime)
        {
            playNowStartTime = startTime;
            tryingToConnectPlayNowNumber = 0;
            playNowFailed = false;
            StartCoroutine(FetchHostList(true));
        }
        
        // Also once connected or hosting (the menu's Just host), so no second connection starts.
        if(Network.peerType != NetworkPeerType.Disconnected)
        {
            return "Joining a game... (try " + tryingToConnectPlayNowNumber + ")";
        }
        if(playNowFailed)
        {
            return "No game found.";
        }
        
        StartCoroutine(FetchHostList(false));
        TryPollDataAgain();
        foreach(int i in sortedHostList)
        {
            HostData host = hostData[i];
            if(host.connectedPlayers < host.playerLimit && !(filterNATHosts && host.useNat))
            {
                tryingToConnectPlayNowNumber++;
                Connect(host.ip, host.port, host.useNat);
                return "Joining " + host.gameName + "... (try " + tryingToConnectPlayNowNumber + ")";
            }
        }
        
        if(Time.time - startTime > playNowWaitTime)
        {
            playNowFailed = true;
            return "failed";
        }
        return "Looking for a game...";
    }
}
