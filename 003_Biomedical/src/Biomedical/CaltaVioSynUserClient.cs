/*
 * Keeps a shared table of connected clients keyed by account string, guarded by one
 * ReaderWriterLockSlim so that socket threads can look up, update and remove entries at the same
 * time. Each ClientSocket entry carries the per-account state these methods edit: a request list
 * of subscribers with their sensor types, a list of bound accounts, a parent account in fui, an
 * online-user list, chat records and a status byte. ExchangeData does the routing: it takes a
 * package from one account and serializes it again for each recipient, handing every copy to
 * ExChgSendMessEvent. Changes to a request list are reported through updateReqId while the write
 * lock is still held, so handlers of both events run under the lock.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace Biomedical
{
    public class CaltaVioSynUserClient
    {
        /// <summary>
        /// Raised with the target ClientSocket and the serialized bytes for every forward; it is
        /// called directly, so a handler must be attached before SendMessageToTui or ExchangeData
        /// run.
        /// </summary>
        public event ExchangeMessageEvent ExChgSendMessEvent;//udp私聊信息触发转发
        public event ExecuteUpdateRequestId updateReqId;
        /// <summary>
        /// Created without recursion support, so a thread that already holds the lock and enters it
        /// again throws LockRecursionException. An event handler raised from inside a locked method
        /// is such a thread.
        /// </summary>
        ReaderWriterLockSlim cacheLock = new ReaderWriterLockSlim();//资源线程锁
        /// <summary>
        /// Maps an account key to its connection; every method here reads or changes this
        /// dictionary and the entries' inner lists only while holding cacheLock.
        /// </summary>
        Dictionary<string, ClientSocket> dictUserClient;
        DateTime timer;//写入数据时间
        public CaltaVioSynUserClient()
        {
            dictUserClient = new Dictionary<string, ClientSocket>();
            timer = DateTime.Now;
        }
        public ClientSocket Read(string key)
        {
            cacheLock.EnterReadLock();
            try
            {
                // A missing key makes the indexer throw, and the catch turns that into a null
                // return, so callers must check for null.
                return dictUserClient[key];
            }
            catch
            {
                return null;
            }
            finally
            {
                cacheLock.ExitReadLock();
            }
        }
        /// <summary>
        /// 设置红绿灯状态
        /// </summary>
        /// <param name="key"></param>
        /// <param name="sta"></param>
        public void SetOnNetlineStatus(string key,byte sta)
        {
            cacheLock.EnterWriteLock();
            try
            {
                // Unknown keys are ignored without any signal; the write lock is taken because
                // SetStatus changes the entry.
                if (dictUserClient.ContainsKey(key))
                {
                    dictUserClient[key].SetStatus(sta);
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }
        /// <summary>
        /// 获取该客户端连接状态
        /// </summary>
        /// <param name="key">账号</param>
        public byte getClientOnNetStatus(string key)
        {
            cacheLock.EnterWriteLock();
            try
            {
                // An unknown key falls through to return 0, which callers cannot tell apart from
                // an entry whose status is 0.
                if (dictUserClient.ContainsKey(key))
                {
                    return dictUserClient[key].status;
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
            return 0;
        }
        /// <summary>
        /// 清空该账户获取所有设备状态能力
        /// </summary>
        /// <param name="key"></param>
        public bool ClearRequestUid(string key)
        {
            cacheLock.EnterWriteLock();
            try
            {
                if (dictUserClient.ContainsKey(key))
                {
                    // Clears the list in place and then reports the now-empty list through
                    // updateReqId; true only means the account existed.
                    dictUserClient[key].RequestUserList.Clear();
                    updateReqId(key, dictUserClient[key].RequestUserList);
                    return true;
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
            return false;
        }
        /// <summary>
        /// 删除该账户获设置状态能力
        /// </summary>
        /// <param name="key"></param>
        /// <param name="uid"></param>
        /// <param name="sty"></param>
        public bool DelRequestUid(string key, string uid, ushort sty)
        {
            cacheLock.EnterWriteLock();
            try
            {
                if (dictUserClient.ContainsKey(key))
                {
                    if (dictUserClient[key].RequestUserList.ContainsKey(uid))
                    {
                        // updateReqId fires only when delSty returns true, but the method still
                        // returns true whenever the uid entry was present.
                        if (dictUserClient[key].RequestUserList[uid].delSty(uid,sty))
                        {
                            updateReqId(key, dictUserClient[key].RequestUserList);
                        }
                        return true;
                    }
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
            return false;
        }
        /// <summary>
        /// 某账户是否可以获取和设置某设备
        /// </summary>
        /// <param name="key"></param>
        /// <param name="uid"></param>
        /// <returns></returns>
        public bool findRequestUid(string key, string uid, ushort sty)
        {
            cacheLock.EnterReadLock();
            try
            {
                // All three conditions must hold: the account is registered, it has an entry for
                // uid, and that entry accepts sty.
                if (dictUserClient.ContainsKey(key))
                {
                    if (dictUserClient[key].RequestUserList.ContainsKey(uid))
                    {
                        if (dictUserClient[key].RequestUserList[uid].isFindSty(uid,sty))
                        {
                            return true;
                        }
                    }
                }
            }
            finally
            {
                cacheLock.ExitReadLock();
            }
            return false;
        }
        /// <summary>
        /// 增加获取请求UID
        /// </summary>
        /// <param name="key"></param>
        /// <param name="uid"></param>
        /// <param name="id"></param>
        public bool addRequestUid(string key, string uid, string id, ushort sty)
        {
            cacheLock.EnterWriteLock();
            try
            {
                if (dictUserClient.ContainsKey(key))
                {
                    // An existing subscriber gains the sensor type through addSty; a new one gets
                    // a RequestItem whose UID is id and whose STY list starts with sty, stored
                    // under uid. Both paths notify updateReqId with the whole list, and only an
                    // unknown key gives false.
                    if (dictUserClient[key].RequestUserList.ContainsKey(uid))
                    {
                        dictUserClient[key].RequestUserList[uid].addSty(id, sty);
                        updateReqId(key, dictUserClient[key].RequestUserList);
                        return true;
                    }
                    else
                    {
                        RequestItem item = new RequestItem();
                        item.UID = id;
                        item.STY.Add(sty);
                        dictUserClient[key].RequestUserList.Add(uid, item);
                        updateReqId(key, dictUserClient[key].RequestUserList);
                        return true;
                    }
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
            return false;
        }
        /// <summary>
        /// 设置子账户所属父账户
        /// </summary>
        /// <param name="key"></param>
        /// <param name="uid"></param>
        /// <returns></returns>
        public bool SetFatherActid(string key, string uid)
        {
            cacheLock.EnterWriteLock();
            try
            {
                if (dictUserClient.ContainsKey(key))
                {
                    dictUserClient[key].SetFui(uid);
                    return true;
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
            return false;
        }
        public bool SendMessageToTui(string key, byte[] bytes)
        {
            cacheLock.EnterWriteLock();
            try
            {
                if (dictUserClient.ContainsKey(key))
                {
                    ExChgSendMessEvent(dictUserClient[key], bytes);
                    return true;
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
            return false;
        }
        /// <summary>
        /// 数据交换
        /// </summary>
        /// <param name="key"></param>
        /// <param name="pck"></param>
        /// <returns></returns>
        public bool ExchangeData(string key,CaltaVioProtocolPackage pck,ushort sty)
        {
            cacheLock.EnterWriteLock();
            try
            {
                // The sender's id is saved first because PUI is overwritten with each recipient's
                // id before serializing, so after the call pck.PUI holds the last recipient rather
                // than the sender.
                string uid = pck.PUI;
                if (dictUserClient.ContainsKey(key))
                {
                    // Forwards to the subscribers of key: each one must itself be connected and
                    // its RequestItem must accept sty. Example: if key's list holds A accepting
                    // sty 3 and B accepting only 5, a sty-3 package goes to A only, with PUI set
                    // to A.
                    foreach(KeyValuePair<string,RequestItem> kv in dictUserClient[key].RequestUserList)
                    {
                        // A failure for one recipient is swallowed so the loop goes on to the
                        // rest.
                        try
                        {
                            if (dictUserClient.ContainsKey(kv.Key))
                            {
                                if (kv.Value.isFindSty(kv.Value.UID,sty))
                                {
                                    pck.PUI = kv.Key;
                                    ExChgSendMessEvent(dictUserClient[kv.Key], pck.getAnalyzeMessagePackage());
                                }
                            }
                        }
                        catch (Exception)
                        { }
                    }
                }
                //给自己转发数据
                if (dictUserClient.ContainsKey(uid))
                {
                    // Reached only when the sender id is registered; otherwise the method returns
                    // false even if subscribers above were served. The sender first gets its own
                    // copy.
                    pck.PUI = uid;
                    ExChgSendMessEvent(dictUserClient[uid], pck.getAnalyzeMessagePackage());
                    //给父账户转发数据
                    foreach (string value in dictUserClient[uid].bindingAct)
                    {
                        try
                        {
                            // Each bound account that is connected gets its own copy addressed to
                            // it.
                            if (dictUserClient.ContainsKey(value))
                            {
                                pck.PUI = value;
                                ExChgSendMessEvent(dictUserClient[value], pck.getAnalyzeMessagePackage());
                            }
                        }
                        catch (Exception)
                        { }
                    }
                    //给fui转发数据
                    string fui = dictUserClient[uid].fui;
                    // Forwarding to the parent account is skipped when fui is empty or that
                    // account is not connected.
                    if (!fui.Equals(""))
                    {
                        if (dictUserClient.ContainsKey(fui))
                        {
                            pck.PUI = fui;
                            ExChgSendMessEvent(dictUserClient[fui], pck.getAnalyzeMessagePackage());
                        }
                    }
                    // true here means the sender was registered; it does not report whether any
                    // handler succeeded.
                    return true;
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
            return false;
        }
        /// <summary>
        /// 停止对用户ID监听
        /// </summary>
        /// <param name="key"></param>
        /// <param name="bindingid"></param>
        /// <returns></returns>
        public bool StopBindingAccountUserid(string key, string bindingid)
        {
            cacheLock.EnterWriteLock();
            try
            {
                // Only the first occurrence of bindingid is removed; TrimExcess then shrinks the
                // list's capacity, and GC.Collect forces a full collection while the write lock is
                // still held.
                if (dictUserClient.ContainsKey(key) && dictUserClient[key].bindingAct.IndexOf(bindingid) >= 0)
                {
                    dictUserClient[key].bindingAct.Remove(bindingid);
                    dictUserClient[key].bindingAct.TrimExcess();
                    GC.Collect();
                    return true;
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
            return false;
        }
        /// <summary>
        /// 设置对用户ID监听
        /// </summary>
        /// <param name="key"></param>
        /// <param name="bindingid"></param>
        /// <returns></returns>
        public bool setBindingAccountUserid(string key, string bindingid)
        {
            cacheLock.EnterWriteLock();
            try
            {
                if (dictUserClient.ContainsKey(key))
                {
                    // Refuses duplicates: returns false both when the account is unknown and when
                    // bindingid is already in the list.
                    if (dictUserClient[key].bindingAct.IndexOf(bindingid) < 0)
                    {
                        dictUserClient[key].bindingAct.Add(bindingid);
                        return true;
                    }
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
            return false;
        }
        /// <summary>
        /// Writes the given key and value to the cache.
        /// Existing items are left unchanged.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public bool add(string key, ClientSocket value)
        {
            cacheLock.EnterWriteLock();
            try
            {
                // Gives false instead of throwing when the key exists, whereas AddWithTimeout lets
                // Add throw.
                if (!dictUserClient.ContainsKey(key))
                {
                    dictUserClient.Add(key, value);
                    return true;
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
            return false;
        }
        /// <summary>
        /// Adds sui to the account's online-user list only once; false for an unknown account or a
        /// repeated sui.
        /// </summary>
        private bool addSui(string key, string sui)
        {
            cacheLock.EnterWriteLock();
            try
            {
                if (dictUserClient.ContainsKey(key))
                {
                    if (dictUserClient[key].onNetUser.IndexOf(sui) < 0)//不包含进行添加
                    {
                        dictUserClient[key].onNetUser.Add(sui);
                        return true;
                    }
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
            return false;
        }
        private List<string> getOnNetUser(string key)
        {
            cacheLock.EnterReadLock();
            try
            {
                if (dictUserClient.ContainsKey(key))
                {
                    // Returns the entry's own list without copying it, so the caller reads it
                    // after the lock has been released.
                    return dictUserClient[key].onNetUser;
                }
                return null;
            }
            catch
            {
                return null;
            }
            finally
            {
                cacheLock.ExitReadLock();
            }
        }
        /// <summary>
        /// 获取某个聊天记录
        /// </summary>
        /// <param name="key"></param>
        /// <param name="tui"></param>
        /// <returns></returns>
        public List<string> getChatRecord(string key, string tui)
        {
            cacheLock.EnterReadLock();
            try
            {
                // A missing account or a missing tui throws inside the indexers and yields null,
                // the same result as a null key.
                return dictUserClient[key].ChatRecord[tui];
            }
            catch
            {
                return null;
            }
            finally
            {
                cacheLock.ExitReadLock();
            }
        }
        /// <summary>
        /// 判断是否包含键
        /// </summary>
        /// <param name="sui"></param>
        /// <returns></returns>
        public bool findKey(string sui)
        {
            cacheLock.EnterReadLock();
            try
            {
                if (dictUserClient.ContainsKey(sui))
                {
                    return true;
                }
            }
            finally
            {
                cacheLock.ExitReadLock();
            }
            return false;
        }
        /// <summary>
        /// 是否包含与tui的聊天记录
        /// </summary>
        /// <param name="key"></param>
        /// <param name="tui"></param>
        /// <returns></returns>
        public bool findKeyToTui(string key, string tui)
        {
            cacheLock.EnterReadLock();
            try
            {
                if (dictUserClient.ContainsKey(key))
                {
                    if (dictUserClient[key].ChatRecord.ContainsKey(tui))
                    {
                        return true;
                    }
                }
            }
            finally
            {
                cacheLock.ExitReadLock();
            }
            return false;
        }
        /// <summary>
        /// Adds the item for a given key within the timeout.
        /// </summary>
        private bool AddWithTimeout(string key, ClientSocket value, int timeout)
        {
            // timeout is in milliseconds, and false only means the lock was not obtained in time.
            // A duplicate key still throws from Add after finally has released the lock.
            if (cacheLock.TryEnterWriteLock(timeout))
            {
                try
                {
                    dictUserClient.Add(key, value);
                }
                finally
                {
                    cacheLock.ExitWriteLock();
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool Delete(string key)
        {
            cacheLock.EnterWriteLock();
            try
            {
                if (dictUserClient.ContainsKey(key))
                {
                    ClientSocket clientSocket = dictUserClient[key];
                    // The socket is disconnected before removal, with false so it cannot be
                    // reused; a null or unconnected socket just has its entry removed. No event is
                    // raised.
                    if (clientSocket.socket != null && clientSocket.socket.Client.Connected)
                    {
                        clientSocket.socket.Client.Disconnect(false);
                    }
                    dictUserClient.Remove(key);
                    return true;
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
            return false;
        }
    }
}
