/*
 * Bundles one OSC server with a packet list and a string log.
 */
using System.Collections.Generic;
using UnityOSC;

public struct ServerLog
{
    public OSCServer server;
    public List<OSCPacket> packets;
    public List<string> log;
}
