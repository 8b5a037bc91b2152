using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Buys through the store: the donate packs of magazine_info/donate, first the coin packs
/// (donateItem) by their order in the file, then the experience packs (xpItem), and the removal
/// of ads. A paid pack adds its coins to Magazine_Money, or its levels to ExpirienceLevel, and
/// refreshes the shop that is open: the in-level bonus menu beside it, or the shop's balances and
/// buy button. A paid removal of ads saves NoAD.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    public BuyButtonController buyButton;
    private List<int> values;
    private List<int> xpValues;
    private IStoreController storeController;
    private const string NoAdsProduct = "no_ads";

    string ProductId(int id)
    {
        return id < values.Count ? "coins_pack_" + id : "xp_pack_" + (id - values.Count);
    }

    public void InitializePurchasing()
    {
        if (storeController != null)
            return;
        values = new List<int>();
        xpValues = new List<int>();
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(((TextAsset)Resources.Load("magazine_info/donate", typeof(TextAsset))).text);
        foreach (XmlElement node in xmlDoc.SelectNodes("donate/donateItem"))
            values.Add(int.Parse(node.GetAttribute("value")));
        foreach (XmlElement node in xmlDoc.SelectNodes("donate/xpItem"))
            xpValues.Add(int.Parse(node.GetAttribute("value")));
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        for (int i = 0; i < values.Count + xpValues.Count; i++)
            builder.AddProduct(ProductId(i), ProductType.Consumable);
        builder.AddProduct(NoAdsProduct, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyConsumable(int id)
    {
        storeController.InitiatePurchase(ProductId(id));
    }

    public void BuyNoAds()
    {
        storeController.InitiatePurchase(NoAdsProduct);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        string id = args.purchasedProduct.definition.id;
        if (id == NoAdsProduct)
            PrefManager.SetPref(PrefManager.NoAD, 1);
        for (int i = 0; i < values.Count + xpValues.Count; i++)
        {
            if (id == ProductId(i) && i < values.Count)
                Credit(values[i]);
            else if (id == ProductId(i))
                CreditXp(xpValues[i - values.Count]);
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("OnPurchaseFailed: " + product.definition.id + ", " + failureReason);
    }

    void CreditXp(int value)
    {
        PrefManager.SetPref(PrefManager.ExpirienceLevel, PrefManager.GetIntPref(PrefManager.ExpirienceLevel) + value);
        MagazineController.RefrashXpAfterAD();
        if (buyButton != null)
            buyButton.CallFromPurchaser();
    }

    void Credit(int value)
    {
        PrefManager.SetPref(PrefManager.MagazineMoney, PrefManager.GetIntPref(PrefManager.MagazineMoney) + value);
        GameBonusMenuController bonusMenu = GetComponent<GameBonusMenuController>();
        if (bonusMenu != null)
        {
            bonusMenu.UpdateAfterDonate(value);
        }
        else
        {
            MagazineController.RefrashMoneyAfterAD();
            if (buyButton != null)
                buyButton.CallFromPurchaser();
        }
    }
}
