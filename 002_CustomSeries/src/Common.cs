using System.Windows.Forms;



using ElectronicTag;


namespace CustomSeries
{
    public enum eBarCodeType
    {
        eNone,
        mmcu_id,
        mimei_id,
        mccid_id,
        bb_id
    }

    public enum CommandType
    {
        eSend,
        eSelect,
        
    }
  


 
}
