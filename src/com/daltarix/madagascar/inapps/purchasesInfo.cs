namespace com.daltarix.madagascar.inapps
{
    /// <summary>
    /// The four offers of each currency in the bank, cheapest first: the amount each pack gives and
    /// its price in dollars. The same index names a pack in the bank, the out-of windows, billing
    /// and analytics. Bigger packs give more per dollar than the first (the bank strikes through
    /// the first pack's rate).
    /// </summary>
    public static class purchasesInfo
    {
        public static readonly int[] bananasValues = new int[] { 100, 600, 1300, 3000 };
        public static readonly float[] bananasPrices = new float[] { 0.99f, 4.99f, 9.99f, 19.99f };

        public static readonly int[] gemsValues = new int[] { 10, 40, 70, 150 };
        public static readonly float[] gemsPrices = new float[] { 0.99f, 2.99f, 4.99f, 9.99f };
    }
}
