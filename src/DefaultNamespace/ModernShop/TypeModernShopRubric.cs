namespace DefaultNamespace.ModernShop
{
    /// <summary>
    /// Kind of a shop rubric: Mail opens the inbox, Soon cannot be opened, ShopInCraft is shown
    /// only inside crafting.
    /// </summary>
    public enum TypeModernShopRubric
    {
        Normal,
        Best,
        Mail,
        Soon,
        ShopInCraft
    }
}
