/*
 * Pairs an in-app purchase item's settings with its matching store product, so both can be passed
 * around as one value.
 */
using Game.Settings;

namespace Game.Marketing
{
    public class IAPData
    {
        public IAPItemSettings  Settings;
        public StoreProduct     StoreProduct;

        public IAPData(IAPItemSettings settings, StoreProduct product)
        {
            Settings        = settings;
            StoreProduct    = product;
        }        
    }
}
