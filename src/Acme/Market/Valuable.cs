using System;

namespace Acme.Market
{
    /// <summary>
    /// An amount of a product: one reward of an offer.
    /// </summary>
    [Serializable]
    public class Valuable
    {
        public Product Product;
        public int Amount;

        public Valuable(Product product, int amount)
        {
            Product = product;
            Amount = amount;
        }
    }
}
