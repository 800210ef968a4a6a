/*
 * Holds the state for one client connection: its TcpClient, a status byte, account fields, and
 * collections for online users, requests, chat and sensor records. getOnNetUser and
 * SetAnalyzeUserToList convert onNetUser to and from a comma-separated string, so a string that
 * one method produces can be read back by the other.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace Biomedical
{
    public class ClientSocket
    {
        public TcpClient socket;                                              //客户端连接套接字，唯一用来表示一个连接
        public byte status;                                             //客户端的状态
        public string userid;                                             //客户端的账号
        public string name;                                             //客户端的账户名
        public List<string> onNetUser;                                           //最近上线的用户在这里保存
        /// <summary>
        /// Keyed by string; each RequestItem keeps the STY values registered for one UID.
        /// </summary>
        public Dictionary<string, RequestItem> RequestUserList;
        public Dictionary<string,List<string>> ChatRecord;                                  //聊天记录保存在这里
        public Dictionary<string,List<string>> SensorRecord;                                  //保存传感器数据记录
        public string NYP;
        public List<string> bindingAct;
        public string fui;
        public UInt64 MaxSDL;

        private DateTime timer;

        public ClientSocket()
        {
            onNetUser = new List<string>();
            RequestUserList = new Dictionary<string, RequestItem>();

            status = 0;
            // Starts as the all-zero 16-character ID that the package classes also use as their
            // default.
            userid = "0000000000000000";
            ChatRecord = new Dictionary<string, List<string>>();
            SensorRecord = new Dictionary<string, List<string>>();
            bindingAct = new List<string>();
            fui = "";
            timer = DateTime.Now;
            MaxSDL = 12000;
        }


        public void SetStatus(byte sta)
        {
            status = sta;
        }
        public void SetFui(string fuid)
        {
            fui = fuid;
        }
        public string getOnNetUser()
        {
            string userOn = "";
            // Every entry except the last gets a trailing comma, so [a, b, c] gives "a,b,c" and an
            // empty list gives an empty string.
            for(int i=0;i<onNetUser.Count-1;i++)
            {
                userOn += onNetUser[i];
                userOn += ",";
            }
            if (onNetUser.Count > 0)
            {
                //最后一个数据直接保存
                userOn += onNetUser[onNetUser.Count - 1];
            }
            return userOn;
        }

        public void SetAnalyzeUserToList(string package)
        {
            //清空原始记录
            onNetUser.Clear();
            //形成新的记录
            string[] iu = package.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // The split dropped empty pieces, so "a,,b," yields [a, b]; an entry that itself
            // contains a comma comes back as two entries, and a null package throws at the Split
            // call.
            for (int i = 0; i < iu.Length; i++)
            {
                onNetUser.Add(iu[i]);
            }
        }
    }
}
