namespace BriteVan
{
    /// <summary>
    /// 其它产品页
    /// </summary>
    public class UCother : BriteVan.SerialPage
    {
    }
}
