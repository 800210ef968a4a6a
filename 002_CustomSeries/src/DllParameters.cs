using System;

namespace CustomSeries
{
    /// <summary>
    /// 串口参数类
    /// </summary>
    [Serializable]
    public class SereiesParameters
    {
        /// <summary>
        /// 串口号
        /// </summary>
        public int chuankouhao { get; set; }
        /// <summary>
        /// 校验位
        /// </summary>
        public int jiaoyanwei { get; set; }
        /// <summary>
        /// 停止位
        /// </summary>
        public int stopbit { get; set; }
        /// <summary>
        /// 波特率
        /// </summary>
        public int botelv { get; set; }
        /// <summary>
        /// 数据位
        /// </summary>
        public int databit { get; set; }
    }
    /// <summary>
    /// 一维二维打印机条形码参数设置
    /// </summary>
    [Serializable]
    public class BarocdeParamters
    {
        /// <summary>
        /// 串口名称
        /// </summary>
        public string driver { get; set; }
        /// <summary>
        /// 文件名称
        /// </summary>
        public string filename_png { get; set; }
        /// <summary>
        /// 标签宽度
        /// </summary>
        public string tbLabelWidth { get; set; }
        /// <summary>
        /// 标签高度
        /// </summary>
        public string tbLabelHeight { get; set; }
        /// <summary>
        /// 打印速度
        /// </summary>
        public string comboPrintSpeed { get; set; }
        /// <summary>
        /// 打印浓度
        /// </summary>
        public string comboconCentration { get; set; }
        /// <summary>
        /// 走纸传感器类型
        /// </summary>
        public string comboBoxUseSensorType { get; set; }
        /// <summary>
        /// 偏移距离
        /// </summary>
        public string tbOffsetDistance { get; set; }
        /// <summary>
        /// 虚拟打印长度
        /// </summary>
        public string tbVirtualHeight { get; set; }
        /// <summary>
        /// 条码开始位置X
        /// </summary>
        public string tbBarcodeStartX { get; set; }
        /// <summary>
        /// 条码开始位置Y
        /// </summary>
        public string tbBarcodeStartY { get; set; }
        /// <summary>
        /// 条码类型
        /// </summary>
        public string comboBarcodeType { get; set; }
        /// <summary>
        /// 条码高度
        /// </summary>
        public string tbBarcodeHeight { get; set; }
        /// <summary>
        /// 条码内容是否打印
        /// </summary>
        public bool checkBox_BarcodeWord { get; set; }
        /// <summary>
        /// 条码旋转角度
        /// </summary>
        public string comboBoxRotationAngle { get; set; }
        /// <summary>
        /// 一维条码条形比例
        /// </summary>
        public string tbBarcodeBar11 { get; set; }
        /// <summary>
        /// 一维条码条形比例2
        /// </summary>
        public string tbBarcodeBar2 { get; set; }
        /// <summary>
        /// 条码内容
        /// </summary>
        public string tbBarcodeContent { get; set; }
        /// <summary>
        /// 图片名称文件名
        /// </summary>
        public string tbPcxFilename { get; set; }
        /// <summary>
        /// 图片路径名
        /// </summary>
        public string tbImageName { get; set; }
        /// <summary>
        /// 图片起始位置X
        /// </summary>
        public string tbPcxBmpStartX { get; set; }
        /// <summary>
        /// 图片起始位置Y
        /// </summary>
        public string tbPcxBmpStartY { get; set; }
        /// <summary>
        /// Windows字体起始位置X
        /// </summary>
        public string tbWinfontStartX { get; set; }
        /// <summary>
        /// Windows字体起始位置Y
        /// </summary>
        public string tbWinfontStartY { get; set; }
        /// <summary>
        /// Windows字体高度
        /// </summary>
        public string tbWinfontHeight { get; set; }
        /// <summary>
        /// Windows字体旋转角度
        /// </summary>
        public string combox_wonfontRationA { get; set; }
        /// <summary>
        /// Windows字体打印区域
        /// </summary>
        public string comboWinfontRange { get; set; }
        /// <summary>
        /// 是否下划线
        /// </summary>
        public bool checkbox_unline { get; set; }
        /// <summary>
        /// Windows字体名称
        /// </summary>
        public string tbWinfontName { get; set; }
        /// <summary>
        /// Windows内容
        /// </summary>
        public string tbWinfontContent { get; set; }
        /// <summary>
        /// Windows字体起始位置X
        /// </summary>
        public string tbWinfontStartX2 { get; set; }
        /// <summary>
        /// Windows字体起始位置Y
        /// </summary>
        public string tbWinfontStartY2 { get; set; }
        /// <summary>
        /// Windows字体高度
        /// </summary>
        public string tbWinfontHeight2 { get; set; }
        /// <summary>
        /// Windows字体旋转角度
        /// </summary>
        public string combox_wonfontRationA2 { get; set; }
        /// <summary>
        /// Windows字体打印区域
        /// </summary>
        public string comboWinfontRange2 { get; set; }
        /// <summary>
        /// 是否下划线
        /// </summary>
        public bool checkbox_unline2 { get; set; }
        /// <summary>
        /// Windows字体名称
        /// </summary>
        public string tbWinfontName2 { get; set; }
        /// <summary>
        /// Windows字体内容
        /// </summary>
        public string tbWinfontContent2 { get; set; }
        /// <summary>
        /// 制图框的起始位置X
        /// </summary>
        public string tbBoxStartX { get; set; }
        /// <summary>
        /// 制图框的起始位置Y
        /// </summary>
        public string tbBoxStartY { get; set; }
        /// <summary>
        /// 制图框的结束位置X
        /// </summary>
        public string tbBoxEndX { get; set; }
        /// <summary>
        /// 制图框的结束位置Y
        /// </summary>
        public string tbBoxEndY { get; set; }
        /// <summary>
        /// 制二维码1起始位置
        /// </summary>
        public string tbqrcode1startx { get; set; }
        /// <summary>
        /// 制二维码1起始位置
        /// </summary>
        public string tbqrcode1starty { get; set; }
        /// <summary>
        /// 二维码容错级别
        /// </summary>
        public string comboxqrcode1eccleverl { get; set; }
        /// <summary>
        /// 二维码单元大小
        /// </summary>
        public string comboxqrcode1cellwidth { get; set; }
        /// <summary>
        /// 二维码旋转角度
        /// </summary>
        public string comboxqecode1rotation { get; set; }
        /// <summary>
        /// 二维码是否需要文字
        /// </summary>
        public bool isqrcodeprintword { get; set; }
        /// <summary>
        /// 二维码内容
        /// </summary>
        public string tbqrcode1content { get; set; }
        /// <summary>
        /// 二维码是否打印数据区
        /// </summary>
        public bool checkBox_datanubmer { get; set; }
        /// <summary>
        /// 制二维码2起始位置
        /// </summary>
        public string tbqrcode2startx { get; set; }
        /// <summary>
        /// 制二维码2起始位置
        /// </summary>
        public string tbqrcode2starty { get; set; }
        /// <summary>
        /// 二维码2容错级别
        /// </summary>
        public string comboxqrcode2eccleverl { get; set; }
        /// <summary>
        /// 二维码2单元大小
        /// </summary>
        public string comboxqrcode2cellwidth { get; set; }
        /// <summary>
        /// 二维码2旋转角度
        /// </summary>
        public string comboxqecode2rotation { get; set; }
        /// <summary>
        /// 二维码2内容
        /// </summary>
        public string tbqrcode2content { get; set; }
        /// <summary>
        /// Windows字体起始位置X
        /// </summary>
        public string tbWinfontStartX3 { get; set; }
        /// <summary>
        /// Windows字体起始位置Y
        /// </summary>
        public string tbWinfontStartY3 { get; set; }
        /// <summary>
        /// Windows字体高度
        /// </summary>
        public string tbWinfontHeight3 { get; set; }
        /// <summary>
        /// Windows字体旋转角度
        /// </summary>
        public string combox_wonfontRationA3 { get; set; }
        /// <summary>
        /// Windows字体打印区域
        /// </summary>
        public string comboWinfontRange3 { get; set; }
        /// <summary>
        /// 是否下划线
        /// </summary>
        public bool checkbox_unline3 { get; set; }
        /// <summary>
        /// Windows字体名称
        /// </summary>
        public string tbWinfontName3 { get; set; }
        /// <summary>
        /// Windows内容
        /// </summary>
        public string tbWinfontContent3 { get; set; }
        /// <summary>
        /// 是否打印标签指令
        /// </summary>
        public bool checkBox_Setlabel { get; set; }
        /// <summary>
        /// 条码生成选择块
        /// </summary>
        public bool checkBox_SetBarcode { get; set; }
        /// <summary>
        /// 黑白图片选择块
        /// </summary>
        public bool checkBox_SingleColorBmp { get; set; }
        /// <summary>
        /// 生成边框块
        /// </summary>
        public bool checkBox_SetBox { get; set; }
        /// <summary>
        /// 打印Windows字体块1
        /// </summary>
        public bool checkBox_WindowsTTF { get; set; }
        /// <summary>
        /// 打印Windows字体块2
        /// </summary>
        public bool checkBox_WindowsTTF2 { get; set; }
        /// <summary>
        /// 生成二维码块1
        /// </summary>
        public bool QRCode1 { get; set; }
        /// <summary>
        /// 生成二维码块2
        /// </summary>
        public bool QRCode2 { get; set; }

        /// <summary>
        /// 是否自动递加
        /// </summary>
        public bool checkBox_AutoGetUid { get; set; }

        /// <summary>
        /// windows字体块3
        /// </summary>
        public bool checkBox_WindowTTF3 { get; set; }
    }
}
