/*
 * Wraps a set of HTTP form-POST calls to one configured server, plus a hardware query. Each public
 * request method fills a dictionary of form fields and hands it with an endpoint URL to Post,
 * which encodes the fields, sends them and returns the response body as text. The method then
 * converts that text through JsonTools into one of the result classes declared at the end of the
 * file. Failures inside Post come back as null, which every request method passes on unchanged.
 * GetHardwareInfo is separate: it reads one property from every Plug and Play device that WMI
 * reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Management; 

namespace CustomSeries
{
    public   class VifyUserName
    {
        private const string defaultServerip = "203.0.113.10:8005";
        /// <summary>
        /// Read on each access; the fallback applies only when the "serverip" key is absent (null),
        /// since ?? does not replace an empty value.
        /// </summary>
        private static string serverip { get { return System.Configuration.ConfigurationManager.AppSettings["serverip"] ?? defaultServerip; } }


        /// <summary>
        /// Returns null when Post fails or returns an empty body; otherwise it returns the JSON
        /// response converted to ServerCfgValues.
        /// </summary>
        public static ServerCfgValues GetServeraddress(int  index)
        {
            ServerCfgValues res = null;
            Dictionary<string, string> dic = new Dictionary<string, string>();//服务器端接口
            dic.Add("KeyWord", "YOUR_SERVICE_KEYWORD");

            // Converts the int to decimal text, e.g. index 3 is sent as "index=3".
            dic.Add("index", index+"");
            dic.Add("Style", "1");
            string url = string.Format("http://{0}/woommonbbc/ServerCfgValues", serverip);
            string resultdata = Post(url, dic);
            if (string.IsNullOrEmpty(resultdata)) return null;

            // Exceptions from the conversion or the cast are not caught here, unlike transport
            // errors, which Post turns into null.
            res = (ServerCfgValues)JsonTools.JsonToObject(resultdata, new ServerCfgValues());
            return res;

        }

        /// <summary>
        /// Follows the same post, null-check and convert pattern as GetServeraddress, with the two
        /// credentials as form fields.
        /// </summary>
        public static RegisterResult GetRegister(string name,string pass)
        {
            RegisterResult res = null;
            Dictionary<string, string> dic = new Dictionary<string, string>();//服务器端接口
            dic.Add("Name", name);
            dic.Add("Password", pass);
            string url = string.Format("http://{0}/woommonbbc/Register", serverip);
            string resultdata = Post(url,dic);
            if (string.IsNullOrEmpty(resultdata)) return null;       

            res = (RegisterResult)JsonTools.JsonToObject(resultdata, new RegisterResult());
            return res;

        }

        /// <summary>
        /// Same pattern; the result type also carries the nested device and sensor lists.
        /// </summary>
        public static LoginResult GetAdminUserList(string userid,string pass)
        {
            LoginResult res = null;
            Dictionary<string, string> dic = new Dictionary<string, string>();//服务器端接口
            dic.Add("UserID", userid);
            dic.Add("Password", pass);
            string url = string.Format("http://{0}/woommonbbc/Login", serverip);
            string resultdata =Post(url,dic);
            if (string.IsNullOrEmpty(resultdata)) return null;

            res = (LoginResult)JsonTools.JsonToObject(resultdata, new LoginResult());
            return res;
        }


        /// <summary>
        /// Passes all five arguments through unchanged as form fields.
        /// </summary>
        public static ModfiyGroupResult GetModifyGroupName(string pui,string tui,string pass,string name,string group)
        {
            ModfiyGroupResult res = null;
            Dictionary<string, string> dic = new Dictionary<string, string>();//服务器端接口
            dic.Add("PUI",pui);
            dic.Add("TUI", tui);
            dic.Add("Password",pass);
            dic.Add("Name", name);
            dic.Add("Group",group);
            string url = string.Format("http://{0}/woommonbbc/ModifyGroup", serverip);
            string resultdata = Post(url, dic);
            if (string.IsNullOrEmpty(resultdata)) return null;

            res = (ModfiyGroupResult)JsonTools.JsonToObject(resultdata, new ModfiyGroupResult());
            return res;
        }
        public static DeviceIdReault DelDeviceId(string pui,string tui)
        {
            DeviceIdReault res = null;
            Dictionary<string, string> dic = new Dictionary<string, string>();//服务器端接口
            dic.Add("PUI",pui);
            dic.Add("TUI",tui);
            string url = string.Format("http://{0}/woommonbbc/DelDeviceId", serverip);
            string resultdata = Post(url, dic);
            if (string.IsNullOrEmpty(resultdata)) return null;

            res = (DeviceIdReault)JsonTools.JsonToObject(resultdata, new DeviceIdReault());
            return res;
        }

        /// <summary>
        /// Times and count are sent as the caller's text, with no parsing or range check on this
        /// side.
        /// </summary>
        public static  SensorHistoryResult GetSensorHistoryData(string pui, string sty, string sTime, string eTime, string count)
        {
            SensorHistoryResult res = null;
            Dictionary<string, string> dic = new Dictionary<string, string>();//服务器端接口
            dic.Add("PUI", pui);
            dic.Add("STY",sty);
            dic.Add("StartTime", sTime);
            dic.Add("EndTime", eTime);
            dic.Add("Count", count);
            string url = string.Format("http://{0}/woommonbbc/GetSensorHistoryData", serverip);
            string resultdata = Post(url, dic);
            if (string.IsNullOrEmpty(resultdata)) return null;

            res = (SensorHistoryResult)JsonTools.JsonToObject(resultdata, new SensorHistoryResult());
            return res;
        }



        /// <summary>
        /// Returns the whole response body, or null on any exception. This includes an error HTTP
        /// status, because HttpWebRequest.GetResponse throws WebException for those.
        /// </summary>
        static string Post(string url, Dictionary<string, string> dic)
        {
            try
            {



                //服务器端接口

                string result = "";
                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url);
                req.Method = "POST";
                req.ContentType = "application/x-www-form-urlencoded";
                StringBuilder builder = new StringBuilder();
                // Inserts "&" only between pairs, so {Name:"a", Password:"b c"} becomes
                // "Name=a&Password=b%20c", in the dictionary's enumeration order.
                int i = 0;
                foreach (var item in dic)
                {
                    if (i > 0)
                        builder.Append("&");
                    // Values are percent-escaped but keys are not, and a null value is sent as an
                    // empty field such as "Name=".
                    builder.AppendFormat("{0}={1}", item.Key, Uri.EscapeDataString(item.Value ?? ""));
                    i++;
                }
                byte[] data = Encoding.UTF8.GetBytes(builder.ToString());
                // ContentLength must be set before GetRequestStream and must match the UTF-8 byte
                // count of the body.
                req.ContentLength = data.Length;
                using (Stream reqStream = req.GetRequestStream())
                {
                    reqStream.Write(data, 0, data.Length);
                    reqStream.Close();
                }

                // An error status raises WebException here, so such requests never reach the
                // reader and end in the catch below.
                HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
                Stream stream = resp.GetResponseStream();
                //获取响应内容
                using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                {
                    result = reader.ReadToEnd();
                }

                return result;

            }
            catch (Exception )
            {

                // Every failure collapses to null, so callers cannot tell a network error from a
                // server error.
                return null;
            }
          
        }
        /// <summary>
        /// Returns one string per device that has a non-null value for propKey, or null if anything
        /// throws, rather than a partial list.
        /// </summary>
        public static string[] GetHardwareInfo( string propKey)
        {
            List<string> strs = new List<string>();
            try
            {
                // The query is built from the enum name, giving "select * from Win32_PnPEntity".
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from " + HardwareEnum.Win32_PnPEntity.ToString()))
                {
                    var hardInfos = searcher.Get();
                    foreach (var item in hardInfos)
                    {
                        // Skips devices whose property is unset, so the array can be shorter than
                        // the device count.
                        if (item.Properties[propKey].Value == null) continue;
                        
                        string getValue = item.Properties[propKey].Value.ToString();
                        strs.Add(getValue);
                    }
                }
                return strs.ToArray();
            }
            catch
            {
                return null;
            }
            finally
            {
                strs = null;
            }
        }
    }
    /// <summary>
    /// Deserialization target for GetServeraddress.
    /// </summary>
    public class ServerCfgValues//用户服务器地址配置
    {
        public int REA { get; set; }
        public string CfgName { get; set; }
        public int CfgPort { get; set; }
        public string MSG { get; set; }
    }
    /// <summary>
    /// Deserialization target for GetAdminUserList.
    /// </summary>
    public class LoginResult
    {
        public int REA { get; set; }
        public string NUI { get; set; }
        public List<DeviceListItem> DeviceList { get; set; }
        public string NAME { get; set; }
        public string PASS { get; set; }

        public string MSG { get; set; }

        public List<SensorStyleParam> SensorPar { get; set; }

    }

    public class DeviceListItem
    {
        public string did { get; set; }
        public string name { get; set; }
        public string na { get; set; }
        public string hp { get; set; }
        public string mess { get; set; }

        public string gp { get; set; }
    }
    public class SensorStyleParam
    {
        public int index { get; set; }
        public string name { get; set; }
        public string[] unit { get; set; }

    }

    /// <summary>
    /// Deserialization target for DelDeviceId, with the same two members as ModfiyGroupResult.
    /// </summary>
    public class DeviceIdReault
    {
        public int REA { get; set; }
        public string MSG { get; set; }
    }

    /// <summary>
    /// Deserialization target for GetModifyGroupName.
    /// </summary>
    public class ModfiyGroupResult
    {
        public int REA { get; set; }
        public string MSG { get; set; }
    }


    /// <summary>
    /// Deserialization target for GetSensorHistoryData, holding its list of records.
    /// </summary>
    public class SensorHistoryResult
    {
        public int REA { get; set; }
        public string MSG { get; set; }
        public List<SensroDataPa> data { get; set; }

    }

    /// <summary>
    /// Declares public fields instead of properties, unlike the other result classes.
    /// </summary>
    public class SensroDataPa
    {
        public string SUI;
        public string MST;
        public ushort STY;
        public byte SDL;
        public string SD;
        public byte FTY;
    }

    /// <summary>
    /// Deserialization target for GetRegister.
    /// </summary>
    public class RegisterResult
    {
        public int REA { get; set; }
        public string NUI { get; set; }
        public string MSG { get; set; }
    }






}
