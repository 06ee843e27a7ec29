namespace Acme.Market
{
    /// <summary>
    /// A store offer: its uid and the rewards it gives.
    /// </summary>
    public class Goods
    {
        public string Uid { get; }

        /// <summary>
        /// Price in cents; 0 for offers paid by video or free.
        /// </summary>
        public int Price { get; }

        public bool Consumable { get; }
        public Valuable[] Reward { get; }

        public Goods(string uid, int price, bool consumable, params Valuable[] reward)
        {
            Uid = uid;
            Price = price;
            Consumable = consumable;
            Reward = reward;
        }
    }
}
