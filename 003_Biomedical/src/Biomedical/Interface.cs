/*
 * Declares a byte-package contract (parse bytes in, get bytes out) and the callback delegates for
 * socket messages, device-id list changes and request-id updates. Every delegate returns bool, so
 * handlers report success or failure to the code that raises them.
 */
using System.Collections.Generic;
using System.Net.Sockets;

namespace Biomedical
{
    public interface IProtocalPackage
    {
        bool SetAnalyzeMessagePackage(byte[] pack);

        byte[] getAnalyzeMessagePackage();
    }

    #region Socket
    public delegate bool SeveDataEvent(ClientSocket skt, string uid, string title);

    public delegate bool ExchangeMessageEvent(ClientSocket skt, byte[] bytes);
    #endregion

    #region Device
    public delegate bool AddIdEventHandler(UserItem item);
    public delegate bool DelIdEventHandler(UserItem item);
    public delegate bool ClearEventHandler();
    public delegate bool CheckEventHandler(UserItem item);

    public delegate bool ExecuteDeviceDataCmdEvent(ClientSocket skt, string uid);

    public delegate bool DelGetDataUidEvent(ClientSocket skt, string uid);
    #endregion

    public delegate bool ExecuteUpdateRequestId(string key,Dictionary<string,RequestItem> rulist);
}
