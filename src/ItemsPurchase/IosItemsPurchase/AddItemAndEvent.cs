namespace ItemsPurchase.IosItemsPurchase
{
    /// <summary>
    /// Purchase helper handed to ItemsPurchaseManager; the manager keeps it without calling it.
    /// </summary>
    public class AddItemAndEvent
    {
    }
}
