namespace DefaultNamespace.ModernShop
{
    /// <summary>
    /// Layout of a shop cell.
    /// </summary>
    public enum TypeModernShopCell
    {
        Small,
        RandomSmall,
        Big,
        OneItem,
        Timer,
        Appwall,
        Mail,
        MailEmpty
    }
}
