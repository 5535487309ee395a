// build settings of the app
public static class AppConfig
{
    public const string BundleVersion = "1.0.0";

    // non-consumable store products : [0] TC remove ads, [1] ZENMEZO remove ads
    public static readonly string[] IAPNonConsumableProductsID = new string[]
    {
        "com.selderio.thaicheckers.disableads",
        "com.selderio.thaicheckers_zenmezo.disableads_t2"
    };
}
