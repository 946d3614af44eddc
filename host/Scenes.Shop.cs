// The Shop scene: the ShopController and its buttons (six store options, restore purchases, back), each a
// sprite with ShopButtons pointing at the controller, as the inspector would have set.
using UnityEngine;

public static partial class Scenes
{
    static void BuildShop()
    {
        MainCamera();
        ShopController shop = Obj("ShopController").With<ShopController>();
        for (int i = 1; i <= 6; i++) Sprite("StoreButtonBacker" + i, "StoreButtonBacker", 0, 200 - 60 * i).With<ShopButtons>(b => b.controller = shop);
        Sprite("RestorePurchasesButton", "RestorePurchasesButton", 0, -200).With<ShopButtons>(b => b.controller = shop);
        Sprite("BackFromStoreButton", "BackButton", -120, 210).With<ShopButtons>(b => b.controller = shop);
    }
}
