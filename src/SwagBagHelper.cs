/*
 * Finds the scene's SwagBag at level start and, when the saved CoinMultiplier is 2, shows its
 * doubled sprite.
 */
using UnityEngine;

public static class SwagBagHelper
{
    public static GameObject SwagBag = null;

    private static tk2dSprite s_swagSprite;

    public static void OnLevelStart()
    {
        SwagBag = GameObject.Find("SwagBag");
        DebugHelper.NullCheckRequiredObject(SwagBag, "SwagBag");
        s_swagSprite = SwagBag.GetComponent<tk2dSprite>();
        DebugHelper.NullCheckRequiredObject(s_swagSprite, "tk2dSprite component in SwagBag");
        // GetInt gives 0 when the key was never saved, which keeps the normal sprite.
        if (PlayerPrefs.GetInt("CoinMultiplier") == 2)
        {
            s_swagSprite.SetSprite("SwagBagX2");
        }
    }
}
