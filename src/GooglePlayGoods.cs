/// <summary>
/// Product identifiers for the same four coin packs, written in lower case, each paired with an
/// integer constant. These constants match the App Store set exactly.
/// </summary>
public class GooglePlayGoods
{
    public const string coins = "com.talnenor.hamsterteamrescure.coins";

    public const string lotsOfCoins = "com.talnenor.hamsterteamrescure.lotsofcoins";

    public const string bagOfCoins = "com.talnenor.hamsterteamrescure.bagofcoins";

    public const string chestOfCoins = "com.talnenor.hamsterteamrescure.chestofcoins";


    public const int coinsGoods = 66;

    public const int lotsOfCoinsGoods = 356;

    public const int bagOfCoinsGoods = 1506;

    public const int chestOfCoinsGoods = 3396;
}
