using UnityEngine;

/// <summary>
/// The shop: options 1-6 buy through the in-app store, 7 restores earlier purchases. Only a paid
/// answer grants anything, and the grant is saved at once.
/// </summary>
public class ShopController : MonoBehaviour
{
    /// <summary>The six options in button order: four squid packs, the coin doubler, a pack of skip tokens.</summary>
    public static readonly string[] ProductIds = { "squids.5000", "squids.15000", "squids.40000", "squids.100000", "coindoubler", "skiptokens.5" };
    public static readonly int[] SquidPacks = { 5000, 15000, 40000, 100000 };
    public const int SkipTokensPerPack = 5;
    const int k_coinDoubler = 4;

    void Start()
    {
        TransitionHelper.FadeIn();
    }

    public void StoreOptionSelected(int option)
    {
        if (option == 7)
            Billing.Store.RestorePurchases(OnRestored);
        else if (option >= 1 && option <= ProductIds.Length)
            Billing.Store.Purchase(ProductIds[option - 1], OnPurchased);
    }

    /// <summary>Shop screens are left for the stage list.</summary>
    public void BackFromStore()
    {
        TransitionHelper.FadeOutToNewScene("Stages");
    }

    void OnPurchased(string productId, bool paid)
    {
        if (paid)
            Grant(productId);
        else
            Debug.Log("Shop: " + productId + " was not paid for; nothing granted");
    }

    /// <summary>Squid and token packs are used up when bought, so only the coin doubler is restored.</summary>
    void OnRestored(string[] productIds)
    {
        Debug.Log("Shop: the store has " + productIds.Length + " paid purchase(s) to restore");
        foreach (string productId in productIds)
            if (productId == ProductIds[k_coinDoubler])
                Grant(productId);
    }

    static void Grant(string productId)
    {
        int option = System.Array.IndexOf(ProductIds, productId);
        if (option < 0)
            return;
        if (option < SquidPacks.Length)
        {
            Common.Dollars += SquidPacks[option];
            PlayerPrefs.SetInt("dollars", Common.Dollars);
        }
        else if (option == k_coinDoubler)
            PlayerPrefs.SetInt("CoinMultiplier", 2);
        else
            PlayerPrefs.SetInt("SkipLevelTokens", PlayerPrefs.GetInt("SkipLevelTokens") + SkipTokensPerPack);
        PlayerPrefs.Save();
        Debug.Log("Shop: granted " + productId);
    }
}
