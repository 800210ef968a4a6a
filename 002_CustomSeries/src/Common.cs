using System.Windows.Forms;





namespace CustomSeries
{
    public enum eBarCodeType
    {
        /// <summary>
        /// eNone is first, so a default or unset eBarCodeType is eNone.
        /// </summary>
        eNone,
        mmcu_id,
        mimei_id,
        mccid_id,
        bb_id
    }

    /// <summary>
    /// WMI classes that VifyUserName.GetHardwareInfo selects from.
    /// </summary>
    public enum HardwareEnum
    {
        Win32_PnPEntity
    }

    public enum CommandType
    {
        eSend,
        eSelect,
        
    }
  


 
}
