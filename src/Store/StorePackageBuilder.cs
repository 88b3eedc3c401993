using System;

namespace Store
{
    /// <summary>
    /// Store pack hooks: onBundlePurchased runs when a banner's bundle has been bought.
    /// </summary>
    public static class StorePackageBuilder
    {
        public static Action onBundlePurchased;
    }
}
