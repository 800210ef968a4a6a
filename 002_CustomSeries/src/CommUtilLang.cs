/*
 * Holds the tool's captions, hints and combo-box lists as public string fields, and switches them
 * between Chinese and English. SetCN and SetEN overwrite the fields in place, so a form must read
 * the fields again after a call to show the new language. Several fields start null, among them
 * the combo lists, the status messages and most wifi captions. They only get text from SetCN or
 * SetEN, so one of these must run before a form binds them. The hint texts only describe input
 * limits; nothing in this class checks any value.
 */
using System;

namespace CustomSeries
{
    public class CommUtilLang
    {
        /// <summary>
        /// The initial text matches what SetCN assigns. SetEN replaces it with the bare tool name,
        /// without the company suffix.
        /// </summary>
        public string mainForm = "ParaBurnTool  示例软件有限公司";
        public string gbGSMParam = "透传产品参数";
        /// <summary>
        /// The initial tab captions differ from those SetCN assigns, which name the first two tabs
        /// after GSM and WIFI parameter setup. So the visible text changes once SetCN runs, even in
        /// Chinese.
        /// </summary>
        public string tabpage1 = "指令配置";
        public string tabpage2 = "配置WIFI";
        public string tabpage3 = "产品说明";
        public string label38 = "服务器域名或IP地址：";
        /// <summary>
        /// Hint text only: the 30-byte host limit and the dotted IP form are stated here, not
        /// enforced.
        /// </summary>
        public string label34 = "域名IP小于30字节,IP格式固定xxx.xxx.xxx.xxx";
        public string labServer1Port = "服务器端口号：";
        public string label35 = "端口号范围：0~65535";
        public string label39 = "通信方式：";
        /// <summary>
        /// Null until SetCN or SetEN runs. Both fill it with the same three options in the same
        /// order, so a selected index means the same mode in either language.
        /// </summary>
        public string[] ComboBoxTelentTypeDataSource;
        public string labSendHeartPckIntervalTime = "心跳时间(s)：";
        public string label36 = "小于1800S";
        public string label45 = "心跳使能：";
        /// <summary>
        /// Index 0 is off and index 1 is on in both languages, so code reading the selected index
        /// gets the same meaning either way.
        /// </summary>
        public string[] comboBoxHeartUseDataSource;
        public string label47 = "自定义心跳包内容:";
        public string label46 = "<=20字节，必须可见字符";
        public string labStartGPRSSendIntervalTime = "串口1发送数据时间间隔(ms)：";
        public string label59 = "<10000ms";
        public string labStartGPRSSendDattaLength = "串口1发送数据长度(byte)：";
        /// <summary>
        /// Starts with a LAN length hint; SetCN and SetEN both replace it with a GSM length hint.
        /// </summary>
        public string label60 = "LAN<=256字节";
        public string labWorkingModel = "工作模式：";
        /// <summary>
        /// Two options, general and point-to-point passthrough, in that order for both languages.
        /// </summary>
        public string[] comboWorkModelDataSource;
        public string labBaudRase = "串口透传波特率(bps)：";
        /// <summary>
        /// The initial hint suggests 57600 bps; SetCN and SetEN change it to a 9600 bps suggestion
        /// for GSM.
        /// </summary>
        public string label61 = "建议用57600bps";
        public string labAPNName = "接入点名称：";
        public string label62 = "APN <= 16byte";
        public string labAPNUserName = "用户名：";
        public string label63 = "用户名小于等于10byte";
        public string labAPNPassword = "密  码：";
        public string label64 = "用户密码小于等于10byte";
        public string labDeviceBB = "本设备BB号:";
        /// <summary>
        /// Unlike the other length hints, the device and target identifiers are stated as a fixed
        /// 16 bytes rather than an upper bound.
        /// </summary>
        public string label65 = "本设备BB号，固定16字节";
        public string labDeviceBBPwd = "BB号密码:";
        public string label66 = "BB号密码小于等于16字节";
        public string labTuiBBActid = "透传目标BB号:";
        public string label67 = "透传目标BB号，固定16字节";
        public string btnSetCmdStart = "开始烧录";
        public string btnSetCmdStop = "停止烧录";
        public string groupBoxBasicMessage = "串口配置";
        public string label1Com = "串口选择：";
        public string label1BaudRate = "波特率：";
        public string labelParity = "校验位：";
        public string labelStopBits = "停止位：";
        public string labelDataBits = "数据位：";
        public string buttonOpen = "打开串口";
        public string buttonClose = "关闭串口";
        public string gbMessAcceptArea = "数据接收区";
        public string btnClearAcceptData = "清   空";
        public string labelProduct = "适用产品：caltavio.taobao.com";
        public string labelFunction = "作用描述: 本软件适用于透明传输产品参数的设置。";
        public string labelVersion = "版 本 号：V3.4.0";
        public string labelCompany = "软件所属：示例软件";
        public string labelWeb = "公司网站：www.caltavio.com";
        public string labelBusiness = "公司业务：提供物联网、移动互联网、云计算解决方案。";
        public string label37 = "语言：";
        public string radioButton1 = "中文";
        public string radioButton2 = "英文";
        public string gsm = "建议用9600bps";
        public string gsm512 = "<= 512字节";
        /// <summary>
        /// This field and the two serial-port status messages have no initial value. Only SetCN or
        /// SetEN sets them, so reading them earlier gives null.
        /// </summary>
        public string paramburn;
        public string serialportstatussuccess;
        public string serialportstatusfail;

        /// <summary>
        /// The only wifi field with an initial value. The wifi captions below stay null until a
        /// language is chosen.
        /// </summary>
        public string gbMessAcceptArea_wifi = "显示日志";
        public string groupBox_setwifi;
        public string labTargetAddressText_wifi;
        public string labTargetPortText_wifi;
        public string labWorkModel_wifi;
        public string labWifiWorkModelText_wifi;
        public string labSocketWorkModelText_wifi;
        public string labHeartPackageTime_wifi;
        public string labHeartpackageOnOff_wifi;
        public string labHeartpackageContext_wifi;
        public string labSereialBaseRate_wifi;
        public string labSeriesSendDataIntervalTime_wifi;
        public string labSeriesSendDataLength_wifi;
        public string labBasicsAccountBB_wifi;
        public string labBasicsAccountBBPassword_wifi;
        public string labTargetAccountBB_wifi;
        public string labStationSSIDPassword_wifi;
        public string labSoftAPSSIDPassword_wifi;
        public string labTargetToopText_wifi;
        public string labTargetPortTextToops_wifi;
        public string labSocketWorkModelToops_wifi;
        public string lablocalAddressText_wifi;
        public string lablocaltPortText_wifi;
        /// <summary>
        /// Prompt shown when the serial-port settings are incomplete; also null until a language
        /// setter runs.
        /// </summary>
        public string seriesconfiginfo;

        /// <summary>
        /// Sets the Chinese captions, including those whose initial values differ. Each call
        /// creates fresh combo arrays, so a list bound to an old array must be bound again.
        /// </summary>
        public void SetCN()
        {
            mainForm = "ParaBurnTool  示例软件有限公司";
            gbGSMParam = "透传产品参数";
            tabpage1 = "GSM透传参数配置";
            tabpage2 = "WIFI透传参数配置";
            tabpage3 = "产品说明";
            label38 = "服务器域名或IP地址：";
            label34 = "域名IP小于30字节,IP格式固定xxx.xxx.xxx.xxx";
            labServer1Port = "服务器端口号：";
            label35 = "端口号范围：0~65535";
            label39 = "通信方式：";
            // The third option is the GSM/LAN adaptive mode.
            ComboBoxTelentTypeDataSource = new string[] { "GSM", "LAN", "GSM/LAN自适应" };
            labSendHeartPckIntervalTime = "心跳时间(s)：";
            label36 = "小于1800S";
            label45 = "心跳使能：";
            comboBoxHeartUseDataSource = new string[] { "关闭", "打开" };
            label47 = "自定义心跳包内容:";
            label46 = "<=20字节，必须可见字符";
            labStartGPRSSendIntervalTime = "串口1发送数据时间间隔(ms)：";
            label59 = "<10000ms";
            labStartGPRSSendDattaLength = "串口1发送数据长度(byte)：";
            // GSM hints: a 256-byte send length here and a 9600 bps rate suggestion below.
            label60 = "GSM<=256字节";
            labWorkingModel = "工作模式：";
            comboWorkModelDataSource = new string[] { "通用透传模式", "点对点透传模式" };
            labBaudRase = "串口透传波特率(bps)：";
            label61 = "GSM建议用9600bps";
            labAPNName = "接入点名称：";
            label62 = "APN <= 16byte";
            labAPNUserName = "用户名：";
            label63 = "用户名小于等于10byte";
            labAPNPassword = "密  码：";
            label64 = "用户密码小于等于10byte";
            labDeviceBB = "本设备BB号:";
            label65 = "本设备BB号，固定16字节";
            labDeviceBBPwd = "BB号密码:";
            label66 = "BB号密码小于等于16字节";
            labTuiBBActid = "透传目标BB号:";
            label67 = "透传目标BB号，固定16字节";
            btnSetCmdStart = "开始烧录";
            btnSetCmdStop = "停止烧录";
            groupBoxBasicMessage = "串口配置";
            label1Com = "串口选择：";
            label1BaudRate = "波特率：";
            labelParity = "校验位：";
            labelStopBits = "停止位：";
            labelDataBits = "数据位：";
            buttonOpen = "打开串口";
            buttonClose = "关闭串口";
            gbMessAcceptArea = "数据接收区";
            btnClearAcceptData = "清   空";
            labelProduct = "适用产品：caltavio.taobao.com";
            labelFunction = "作用描述: 本软件适用于透明传输产品参数的设置。";
            labelVersion = "版 本 号：V3.4.0";
            labelCompany = "软件所属：示例软件";
            labelWeb = "公司网站：www.caltavio.com";
            labelBusiness = "公司业务：提供物联网、移动互联网、云计算解决方案。";
            label37 = "语言：";
            radioButton1 = "中文";
            radioButton2 = "英文";
            gsm = "建议用9600bps";
            gsm512 = "<= 512字节";
            // Success message shown after the parameters are burned.
            paramburn = "参数烧录成功";

            // The serial-port open results are set only by the language setters.
            serialportstatussuccess = "指定的串口打开成功!";
            serialportstatusfail = "指定的串口打开失败!";

            gbMessAcceptArea_wifi = "显示日志";
            groupBox_setwifi = "WIFI参数设置";
            labTargetAddressText_wifi = "IP地址或域名：";
            labTargetPortText_wifi = "目标端口号：";
            labWorkModel_wifi = "工作模式：";
            labWifiWorkModelText_wifi = "wifi工作模式：";
            labSocketWorkModelText_wifi = "Socket工作模式：";
            labHeartPackageTime_wifi = "心跳时间：";
            labHeartpackageOnOff_wifi = "心跳开关：";
            labHeartpackageContext_wifi = "心跳包内容：";
            labSereialBaseRate_wifi = "串口波特率：";
            labSeriesSendDataIntervalTime_wifi = "串口发送数据间隔：";
            labSeriesSendDataLength_wifi = "串口发送数据长度：";
            labBasicsAccountBB_wifi = "本设备BB号：";
            labBasicsAccountBBPassword_wifi = "BB号密码：";
            labTargetAccountBB_wifi = "透传目标BB号：";
            labStationSSIDPassword_wifi = "SSID密码：";
            // The station and soft-AP password captions share the same text in both languages.
            labSoftAPSSIDPassword_wifi = "SSID密码：";
            labTargetToopText_wifi = "小于64字节，Server模式下无效";
            labTargetPortTextToops_wifi = "端口号范围：0~65535";
            // The hint ties the socket mode names to numeric codes: DTU passthrough is 0,
            // point-to-point is 1.
            labSocketWorkModelToops_wifi = "DTU（透传模式，0），P2P（点对点模式，1）";
            lablocalAddressText_wifi = "本地IP地址：";
            lablocaltPortText_wifi = "本地端口号：";

            seriesconfiginfo = "请完善端口基本配置信息！";

        }
        /// <summary>
        /// Overwrites the same captions as SetCN with English text. Tab captions are assigned in a
        /// different order, which has no effect on the result.
        /// </summary>
        public void SetEN()
        {
            mainForm = "ParaBurnTool";
            gbGSMParam = "ParaBurnSet";
            tabpage2 = "SetWIFI";
            tabpage1 = "Command Set";
            tabpage3 = "Product Description";
            label38 = "Server Host or IP :";
            label34 = "Server Host <= 30 byte,IP format: xxx.xxx.xxx.xxx";
            labServer1Port = "Server Port: ";
            label35 = "Port ：0~65535";
            label39 = "communication mode：";
            // Same order as the Chinese list; the third entry is the adaptive GSM/LAN mode.
            ComboBoxTelentTypeDataSource = new string[] { "GSM", "LAN", "GSM/LAN Atuo" };
            labSendHeartPckIntervalTime = "Heartbeat time(s)：";
            label36 = "< 1800S";
            label45 = "Use HeartBeat：";
            comboBoxHeartUseDataSource = new string[] { "Off", "On" };
            label47 = "Custom heartbeat pack:";
            label46 = "<= 20 byte";
            labStartGPRSSendIntervalTime = "Send Data Interval time(ms)：";
            label59 = "<10000ms";
            labStartGPRSSendDattaLength = "Send data length (byte)：";
            // The GSM limits match the Chinese hints: 256-byte send length and a 9600 bps
            // suggestion.
            label60 = "GSM<=256 byte";
            labWorkingModel = "Work Model：";
            comboWorkModelDataSource = new string[] { "General passthrough mode", "Point-to-point passthrough mode" };
            labBaudRase = "Baud Rase(bps)：";
            label61 = "GSM Suggest using 9600bps";
            labAPNName = "access point name：";
            label62 = "APN <= 16byte";
            labAPNUserName = "UserName：";
            label63 = "userame <= 10byte";
            labAPNPassword = "Password ：";
            label64 = "User Password <= 10byte";
            labDeviceBB = "This Device BB:";
            label65 = "Device BB，fixed 16 byte";
            labDeviceBBPwd = "BB Password:";
            label66 = "BB Password <= 16 byte";
            labTuiBBActid = "Target BB:";
            label67 = "Target BB，16 bytes";
            btnSetCmdStart = "Start ParaBurn";
            btnSetCmdStop = "Stop ParaBurn";
            groupBoxBasicMessage = "Set Serial Port";
            label1Com = "Serialport：";
            label1BaudRate = "BaudRate：";
            labelParity = "Parity:";
            labelStopBits = "StopBits：";
            labelDataBits = "DataBits：";
            buttonOpen = "Open";
            buttonClose = "Close";
            gbMessAcceptArea = "Data receiving area";
            btnClearAcceptData = "Clear";
            labelProduct = "Product description：caltavio.taobao.com";
            labelFunction = "Function Description: Implementation of param burn set";
            labelVersion = "Software Version：V3.4.0";
            labelCompany = "Software Belongs TO：caltavio";
            labelWeb = "Company Websites：www.caltavio.com";
            labelBusiness = "Company Business: Provide the Internet of things, mobile Internet and cloud computing solutions";
            label37 = "Language：";
            radioButton1 = "CN";
            radioButton2 = "EN";
            gsm = "Suggest using 9600bps";
            gsm512 = "<= 512 byte";
            // The status strings below are the English forms of the open-success and open-failure
            // messages.
            paramburn = "Param Burn Success";

            serialportstatussuccess =  "Open serial port success ";
            serialportstatusfail = "Open serial port fail";

            gbMessAcceptArea_wifi = "show log";
            groupBox_setwifi = "Set WIFI Param";
            labTargetAddressText_wifi = "Remote IP：";
            labTargetPortText_wifi = "Remote Port：";
            labWorkModel_wifi = "WorkMode：";
            labWifiWorkModelText_wifi = "wifi WorkMode：";
            labSocketWorkModelText_wifi = "Socket WorkMode：";
            labHeartPackageTime_wifi = "HeartBeatTime：";
            labHeartpackageOnOff_wifi = "HeartBeatEnable：";
            labHeartpackageContext_wifi = "HearBeatPkt：";
            labSereialBaseRate_wifi = "UartBaud：";
            labSeriesSendDataIntervalTime_wifi = "Uart Time：";
            labSeriesSendDataLength_wifi = "Uart Length：";
            labBasicsAccountBB_wifi = "SourceBB：";
            labBasicsAccountBBPassword_wifi = "SourceBB Pass：";
            labTargetAccountBB_wifi = "Target BB：";
            labStationSSIDPassword_wifi = "SSID Password：";
            // Both SSID password captions get identical English text, as in SetCN.
            labSoftAPSSIDPassword_wifi = "SSID Password：";
            labTargetToopText_wifi = "<64byte，Server mode invalid";
            labTargetPortTextToops_wifi = "Port ：0~65535";
            // Short form of the socket mode hint: DTU is 0 and P2P is 1, matching the Chinese
            // text.
            labSocketWorkModelToops_wifi = "DTU（0），P2P（1）";
            lablocalAddressText_wifi = "Local IP：";
            lablocaltPortText_wifi = "Local Port：";

            // English prompt asking the user to complete the port configuration.
            seriesconfiginfo = "Perfect port configuration information!";
        }
    }
}
