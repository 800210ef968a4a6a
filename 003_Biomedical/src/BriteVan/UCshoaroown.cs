namespace BriteVan
{
    /// <summary>
    /// 产品页
    /// </summary>
    public class UCshoaroown : BriteVan.SerialPage
    {
    }
}
