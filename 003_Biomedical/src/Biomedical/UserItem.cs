/*
 * A plain holder of per-user fields, including the TcpClient and a CaltaVioSetSensorInfo, with no
 * methods.
 */
using System;
using System.Net.Sockets;

namespace Biomedical
{
    public class UserItem
    {
        public string userid;
        public string nn;
        public byte onlinestatus;
        public TcpClient socket;
        public DateTime time;
        public CaltaVioSetSensorInfo ssinfo;

        public string fui;
        public string sui;
    }
}
