namespace BriteVan
{
    /// <summary>
    /// LORA参数设置页
    /// </summary>
    public class LoraParamSet : BriteVan.SerialPage
    {
    }
}
