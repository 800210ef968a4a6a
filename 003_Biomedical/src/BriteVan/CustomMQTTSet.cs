namespace BriteVan
{
    /// <summary>
    /// MQTT参数设置页
    /// </summary>
    public class CustomMQTTSet : BriteVan.SerialPage
    {
    }
}
