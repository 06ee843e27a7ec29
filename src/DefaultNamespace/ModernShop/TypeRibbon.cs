namespace DefaultNamespace.ModernShop
{
    /// <summary>
    /// Ribbon drawn over a shop cell; None hides it.
    /// </summary>
    public enum TypeRibbon
    {
        None,
        Best,
        Hit,
        Sale
    }
}
