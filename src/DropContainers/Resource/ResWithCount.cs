namespace DropContainers.Resource
{
    /// <summary>
    /// One harvest: the item uid and how many of it.
    /// </summary>
    public class ResWithCount
    {
        public ResWithCount(string item, int quantity)
        {
            Item = item;
            Quantity = quantity;
        }

        public string Item { get; }
        public int Quantity { get; }
    }
}
