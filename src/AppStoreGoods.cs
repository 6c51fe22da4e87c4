/// <summary>
/// Product identifiers for four coin packs, each paired by name with an integer constant for the
/// matching pack. These are the identifiers used for the App Store.
/// </summary>
public class AppStoreGoods
{
    public const string coins = "com.Talnenor.hamsterteamrescure.coins";

    public const string lotsOfCoins = "com.Talnenor.hamsterteamrescure.lotsofcoins";

    public const string bagOfCoins = "com.Talnenor.hamsterteamrescure.bagofcoins";

    public const string chestOfCoins = "com.Talnenor.hamsterteamrescure.chestofcoins";


    public const int coinsGoods = 66;

    public const int lotsOfCoinsGoods = 356;

    public const int bagOfCoinsGoods = 1506;

    public const int chestOfCoinsGoods = 3396;
}
