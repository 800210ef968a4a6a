/*
 * Declares four abstract handlers, each taking a client's TcpClient and a CaltaVioProtocolPackage,
 * which a derived class must implement.
 */
using System.Net.Sockets;

namespace Biomedical
{
    public abstract class ProtocolFrameworks
    {
        public abstract void ClientLoginResult(TcpClient socket, CaltaVioProtocolPackage pack);
        public abstract void ClientHeartPack(TcpClient socket, CaltaVioProtocolPackage pack);

        public abstract void ClientKickAway(TcpClient socket, CaltaVioProtocolPackage pack);
        public abstract void ClientTextMessage(TcpClient socket, CaltaVioProtocolPackage pack);
    }
}
