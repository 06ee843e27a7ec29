namespace Advertising.Controllers
{
    /// <summary>
    /// Holds the ad network controller in use.
    /// </summary>
    public class AdvertiseManager
    {
        public AdSDKController Controller { get; } = new AdSDKController();
    }
}
