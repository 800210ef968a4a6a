/*
 * Keeps two maps from string keys to lists of byte arrays, both guarded by one
 * ReaderWriterLockSlim. dictKeys holds per-key lists that callers create with add(key, list) and
 * then append to; dictKeysRecentRecord holds a short rolling history per key. Reads take the read
 * lock and changes take the write lock. Each lock is released in a finally block, so an exception
 * does not leave it held. A key must be added as a list before single items can be appended to it.
 */
using System;
using System.Collections.Generic;
namespace Biomedical
{
    public class CaltaVioSynListKey
    {
        /// <summary>
        /// One lock covers both dictionaries, so a writer on either one blocks all readers.
        /// </summary>
        private System.Threading.ReaderWriterLockSlim cacheLock;
        Dictionary<string, List<byte[]>> dictKeys;
        public Dictionary<string, List<byte[]>> dictKeysRecentRecord;

        public CaltaVioSynListKey()
        {
            cacheLock = new System.Threading.ReaderWriterLockSlim();
            dictKeys = new Dictionary<string, List<byte[]>>();
            dictKeysRecentRecord = new Dictionary<string, List<byte[]>>();
        }

        /// <summary>
        /// 追加最近的记录，每个ID最多保留4条
        /// </summary>
        public void addRecentRecord(string key, byte[] bytes)
        {
            cacheLock.EnterWriteLock();
            try
            {
                if (dictKeysRecentRecord.ContainsKey(key))
                {
                    //已有此ID时先去掉最早的一条再追加
                    if (dictKeysRecentRecord[key].Count > 3)
                    {
                        dictKeysRecentRecord[key].RemoveAt(0);
                    }
                    dictKeysRecentRecord[key].Add(bytes);
                }
                else
                {
                    // The first record for a key starts a new list with that one entry.
                    List<byte[]> list = new List<byte[]>();
                    list.Add(bytes);
                    dictKeysRecentRecord.Add(key, list);
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }

        public void SaveOffLineData()
        {
            cacheLock.EnterWriteLock();
            try
            {

            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }

        public void GetOfflineData(string key)
        {
            cacheLock.EnterReadLock();
            try
            {

            }
            finally
            {
                cacheLock.ExitReadLock();
            }
       
        }
        /// <summary>
        /// 从队列中读取数据列表
        /// </summary>
        public List<byte[]> read(string keys)
        {
            cacheLock.EnterReadLock();
            try
            {
                // A missing key throws KeyNotFoundException, which is caught below to return null;
                // the list returned is the stored List object itself.
                return dictKeys[keys];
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
        /**
         * 检查是否存在
         * @param key 字符串key
         * @return 有此key返回true，否则返回false
         */
        public bool findKey(string keys)
        {
            cacheLock.EnterReadLock();
            try
            {
                if (dictKeys.ContainsKey(keys))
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
        /// 检查是否存在离线数据
        /// </summary>
        public bool isHaveOfflineData(string key)
        {
            cacheLock.EnterReadLock();
            try
            {
                if (dictKeys.ContainsKey(key))
                {
                    // A key whose list exists but is empty counts as having no data.
                    if (dictKeys[key].Count > 0)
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
        ///  新增一个列表
        /// </summary> 
        public void add(String key,List<byte[]> value)
        {
            cacheLock.EnterWriteLock();
            try
            {
                // Dictionary.Add throws ArgumentException on a duplicate key, and the finally
                // still releases the lock.
                dictKeys.Add(key, value);
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// 给指定的列表增加节点
        /// </summary>
        public void add(String key, byte[] bytes)
        {
            cacheLock.EnterWriteLock();
            try
            {
                // Appending needs the key to exist, or KeyNotFoundException is thrown; once a list
                // holds 500 items, further bytes are dropped without notice.
                if(dictKeys[key].Count < 500)
                {
                    dictKeys[key].Add(bytes);
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }

        public void Delete(string key)
        {
            cacheLock.EnterWriteLock();
            try
            {
                // Removing a key that is not present does nothing.
                dictKeys.Remove(key);
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }
    }
}
