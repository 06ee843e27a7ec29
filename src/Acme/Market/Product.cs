using System;

namespace Acme.Market
{
    /// <summary>
    /// A thing the store hands out, named by its item uid ("Dublon" for the coins).
    /// </summary>
    [Serializable]
    public class Product
    {
        public string Uid;

        public Product(string uid)
        {
            Uid = uid;
        }
    }
}
