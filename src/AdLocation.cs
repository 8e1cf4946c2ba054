/// <summary>
/// Names the ad placement points; numbering starts at 1, so default zero matches none.
/// </summary>
public enum AdLocation
{
    mainWindowBanner = 1,
    playingWindowBanner = 2,
    freeJewel = 3,
    freeJewelShop = 4,
    revive = 5,
    result = 6,
    quit = 7,
}
