/*
 * Sends strings as UDP datagrams to one IPv4 address and port fixed in the constructor. The
 * constructor parses the address and connects the client, so Send needs no destination. Close
 * releases the socket.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;


public class UdpSender
{

/// <summary>
/// A class for sending UDP messages
/// </summary>

    // env

    IPAddress ip;  //ip of the destination machine
    IPEndPoint iep;
    UdpClient udpClient;

    public UdpSender(string ipToSend, int portToSend)
    {
        // IPAddress.Parse throws on an invalid address string, and that exception is not caught
        // here.
        ip = IPAddress.Parse(ipToSend);
        iep = new IPEndPoint(ip, portToSend);
        udpClient = new UdpClient(AddressFamily.InterNetwork);

        try
        {
            udpClient.Connect(iep);
        }
        catch (Exception e) {
            Debug.Log("Exception in Connectvity: " + e .Message.ToString());
        }

    }

    public bool Send(string packet) {
        // ASCII encoding replaces each non-ASCII character with '?'.
        Byte[] senddata = Encoding.ASCII.GetBytes(packet);
        udpClient.Send(senddata, senddata.Length);

        // The result is true whenever Send returns without throwing; it does not report whether
        // the datagram arrived.
        return true; 
    }

    public void Close()
    {
          
        udpClient.Close();
        
    }
}
