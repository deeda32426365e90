namespace Game.Marketing
{
    /// <summary>
    /// A product of the app store, paired with an in-app item's settings in IAPData.
    /// </summary>
    public class StoreProduct
    {
    }
}
