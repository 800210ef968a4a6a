namespace BriteVan
{
    /// <summary>
    /// 2G/4G配置页
    /// </summary>
    public class UC2G4GConfig : BriteVan.SerialPage
    {
    }
}
