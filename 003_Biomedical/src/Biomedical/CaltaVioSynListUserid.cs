/*
 * Hands out 16-digit account IDs from two pre-filled lists, one for permanent and one for
 * temporary accounts, under a write lock. The constructor starts each sequence one past the given
 * ID, raises it to a floor and fills 3000 IDs. read returns the entry at the shared step index and
 * tops a list up with 2000 more when it holds fewer than 1000. Delete removes an entry and moves
 * step back by one.
 */
using System;
using System.Collections.Generic;
namespace Biomedical
{
    public class CaltaVioSynListUserid
    {
        private System.Threading.ReaderWriterLockSlim cacheLock;
         List<string>  userid,tmpUid;
         ulong startid,tmpid;
         /// <summary>
         /// A single step index serves both lists.
         /// </summary>
         UInt16 step;
        
        public CaltaVioSynListUserid(string startUserid,string tmpUserid)
        {
            cacheLock = new System.Threading.ReaderWriterLockSlim();
             userid = new List<string>();
             tmpUid = new List<string>();

            // UInt64.Parse throws on a non-numeric or empty string, so both arguments must be
            // plain digits. For example, "19999999" gives 20000000, while "5" gives 6 and is then
            // raised to the floor of 20000000.
            startid = UInt64.Parse(startUserid) + 1;

            tmpid = UInt64.Parse(tmpUserid) + 1;
            step = 0;
            if (startid < 20000000) startid = 20000000;

            for (int i = 0; i < 3000; i++)
            {
                // The format pads to 16 digits, so 20000000 becomes "0000000020000000".
                String u1 = String.Format("{0:0000000000000000}", startid);
                userid.Add(u1);
                startid++;
            }
            // Temporary IDs start no lower than 9000000000000000, which already has 16 digits.
            if (tmpid < 9000000000000000) tmpid = 9000000000000000;
            for (int i = 0; i < 3000; i++)
            {
                String u1 = String.Format("{0:0000000000000000}", tmpid);
                tmpUid.Add(u1);
                tmpid++;
            }
        }

        /// <summary>
        /// 从队列中顺序读取一个新的用户ID
        /// </summary>
        /// <param name="isPermanent">是否是长期ID</param>
        public string read(bool isPermanent)
        {
            cacheLock.EnterWriteLock();
            try
            {
                if (isPermanent)
                {
                    //长期账号处理
                    if(userid.Count<1000)
                    {
                        for (int i = 0; i < 2000; i++)
                        {
                            String u1 = String.Format("{0:0000000000000000}", startid);
                            userid.Add(u1);
                            startid++;
                        }
                    }
                    return userid[step++];
                }
                else
                {
                    //临时账号处理
                    if (tmpUid.Count < 1000)
                    {
                        for (int i = 0; i < 2000; i++)
                        {
                            String u1 = String.Format("{0:0000000000000000}", tmpid);
                            tmpUid.Add(u1);
                            tmpid++;
                        }
                    }
                    return tmpUid[step++];
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }
        public void Delete(string value,bool isPermanent)
        {
            cacheLock.EnterWriteLock();
            try
            {
                if (isPermanent)
                {
                    userid.Remove(value);
                    // Removal shifts later entries down one place, and step moves back one to
                    // follow them.
                    step--;
                }
                else
                {
                    tmpUid.Remove(value);
                    step--;
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }
    }
}
