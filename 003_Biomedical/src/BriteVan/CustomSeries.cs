namespace CustomSeries
{
    /// <summary>
    /// 自定义串口产品页
    /// </summary>
    public class CustomSeries : BriteVan.SerialPage
    {
    }
}
