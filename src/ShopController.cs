/*
 * Routes in-app purchases between the game UI and the SkyNetController payment bridge. Start
 * registers this component's handlers with the bridge's listener. Buy maps a catalog name to its
 * store ID and asks the bridge to pay, and the bridge reports the outcome back through
 * OnPurchaseSuccess, OnRestoreSuccess or the failure handlers. Product info arrives as a JSON
 * array in ProductRequestSuccessful and is matched to catalog entries by store ID to fill each
 * entry's ShopItem. Every catalog lookup reads the entries returned by
 * GetMarketProductsDescription, which is androidMarketIap.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SmartLocalization;


public class ShopController : MonoBehaviour {
    /// <summary>
    /// Receives granted products through OnIAPcompleted and supplies the information dialog used
    /// for purchase and restore results.
    /// </summary>
    public GameController gameController;
    public Button restorePurchaseBtn;
    /// <summary>
    /// Localization key for the caption of the dialog shown after a successful purchase.
    /// </summary>
    public string purchasedCaptionLocalizationID;

    // catalog of IAPs
    public ProductDescription[] androidMarketIap, iosMarketIap; // available products array 

    /// <summary>
    /// Cached in Start from the same GameObject; when it is missing, OpenShop and CloseShop only
    /// log a message.
    /// </summary>
    private UIGroupController uiGroupController = null;



    void Start() {
        uiGroupController = GetComponent<UIGroupController>();

        restorePurchaseBtn.gameObject.SetActive(false);

        // The seven handlers are passed by position, so their order has to match the parameters of
        // the listener's Setup; from here on the bridge reports results back into this component.
        SkyNetController.Instance.prironorListener.Setup(this.ProductRequestSuccessful, this.ProductRequestFailed, this.OnPurchaseSuccess, this.OnPurchaseFailed, this.OnRestoreSuccess, this.OnRestoreFailed, this.OnPurchaseClose);
    }

    private static ConfigurationBuilder builder = null;

    private bool IsInitialized() { 
        // Readiness is the bridge's static flag; RestorePurchases and RequestProductInfo do
        // nothing until it is set.
        return SkyNetController.hasInit;
    }


    /// <summary>
    /// Searches the catalog for the first entry with an equal name and buys it by its marketID; an
    /// unknown name is only logged and nothing is charged.
    /// </summary>
    public void Buy(string name) {
        ShopController.ProductDescription[] products = GetMarketProductsDescription();
        foreach (ShopController.ProductDescription product in products) {
            if (name.CompareTo(product.name) == 0) {
                BuyProductID(product.marketID);
                return;
            }
        }
        Debug.Log(string.Format("can't find product with name '{0}'", name));
    }


    void BuyProductID(string productId) {
        SkyNetController.Instance.PayProduct(productId);
    }

    /// <summary>
    /// Skipped with a log message while the bridge is not initialized; the result arrives later in
    /// OnRestoreSuccess or OnRestoreFailed.
    /// </summary>
    public void RestorePurchases() {
        if (!IsInitialized()) {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        SkyNetController.Instance.Restore();
    }

    public void RequestProductInfo() {
        if (IsInitialized()) {
            SkyNetController.Instance.GetProductInfo();
        }
    }

    public void OpenShop() {
        // Product info is requested only until ProductRequestSuccessful sets hasGetProductInfo, so
        // reopening the shop after a successful reply does not request it again.
        if (!SkyNetController.Instance.hasGetProductInfo) {
            SkyNetController.Instance.GetProductInfo();
        }

        if (uiGroupController != null) {
            uiGroupController.Show();
        } else {
            Debug.Log("can't find UIGroupController attached to object");
        }
    }

    public void CloseShop() {
        if (uiGroupController != null) {
            uiGroupController.Hide();
        } else {
            Debug.Log("can't find UIGroupController attached to object");
        }
    }


    private ProductDescription[] GetMarketProductsDescription() {
            return androidMarketIap;
    }

    /// <summary>
    /// Field names mirror the keys of each object in the product-info JSON so that ToObject can
    /// fill them; prices stay strings as received.
    /// </summary>
    public class GoogleProductIDSTemplate {
        public string productId;
        public string price;
        public string title;
        public string description;
        public string price_amount_micros;
        public string price_currency_code;
    }

    public void ProductRequestSuccessful(string message) {
        // Set before parsing, so OpenShop stops requesting product info even if the message below
        // fails to parse.
        SkyNetController.Instance.hasGetProductInfo = true;

        Debug.Log("OnInitialized: PASS-" + message);

        // The message has to be a JSON array of product objects, one per store product.
        JArray array = JsonConvert.DeserializeObject<JArray>(message);

        Debug.Log("ProductRequestSuccessful:*****step1");
        for (int i = 0; i < array.Count; i++) {
            JToken value = array[i];
            Debug.Log("ProductRequestSuccessful:*****step2");
            ShopController.GoogleProductIDSTemplate productInfoTemp = value.ToObject<ShopController.GoogleProductIDSTemplate>();
            Debug.Log("ProductRequestSuccessful:*****step3");
            // Store products without a catalog entry with the same marketID are skipped, so the
            // store can return more products than the catalog lists.
            ShopController.ProductDescription desctiption = FindByMarketID(productInfoTemp.productId);
            if (desctiption == null) {
                continue;
            }
            // Title, description and price go to the entry's ShopItem, which decides what it
            // displays.
            desctiption.shopItem.Init(productInfoTemp.title, productInfoTemp.description, productInfoTemp.price);
        }
    }

    public void ProductRequestFailed()
    {
    }


    /// <summary>
    /// The store ID is matched against the catalog, and an unknown ID is logged without granting
    /// anything. A known product is first handed to GameController, then its
    /// completedLocalizationID text is shown under the purchased caption.
    /// </summary>
    public void OnPurchaseSuccess(string productid) {
            ShopController.ProductDescription[] products = GetMarketProductsDescription();
            ShopController.ProductDescription product = FindByMarketID(productid);
            if (product == null) {
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", productid));
                return;
            }

            gameController.OnIAPcompleted(product);

            string successfulPurchaseText = LanguageManager.Instance.GetTextValue(product.completedLocalizationID);
            string purchased = LanguageManager.Instance.GetTextValue(purchasedCaptionLocalizationID);

            gameController.uiDialogs.information.Show(successfulPurchaseText,
                                                        purchased,
                                                        null, null, null);
    }

    public void OnPurchaseFailed(string msg) {
    }

    public void OnRestoreSuccess(string msg) {
        Debug.Log("OnRestoreSuccess:" + msg);

        // msg is a semicolon-separated list of store IDs, and only the first is matched and
        // granted; for example "a;b" grants the catalog entry whose marketID is "a".
        string[] purchasedIDs = msg.Split(SEPARATOR_FOR_STRING_SPLIT);
        if (purchasedIDs.Length > 0) {
            ProductDescription product = FindByMarketID(purchasedIDs[0]);
            gameController.OnIAPcompleted(product);
        }

        // The restore dialog has an empty caption and the same text however many IDs were listed.
        string successfulPurchaseText = LanguageManager.Instance.GetTextValue("ui.shop.restore_success");
        string emptyCaption = string.Empty;

        gameController.uiDialogs.information.Show(successfulPurchaseText,
                                                    emptyCaption,
                                                    null, null, null);
    }

    public void OnRestoreFailed(string msg) {
        string successfulPurchaseText = LanguageManager.Instance.GetTextValue("ui.shop.restore_failed");
        string emptyCaption = string.Empty;

        gameController.uiDialogs.information.Show(successfulPurchaseText,
                                                    emptyCaption,
                                                    null, null, null);
    }

    public void OnPurchaseClose() {
    }



    ProductDescription FindByName(string name)
    {
        ShopController.ProductDescription[] products = GetMarketProductsDescription();
        foreach (ShopController.ProductDescription product in products) {
            if (product.name.CompareTo(name) == 0) {
                return product;
            }
        }
        return null; // not founded
    }

    /// <summary>
    /// Compares each marketID with culture-aware CompareTo and returns the first equal entry, or
    /// null when none matches.
    /// </summary>
    ProductDescription FindByMarketID(string marketID)
    {
        ShopController.ProductDescription[] products = GetMarketProductsDescription();
        foreach (ShopController.ProductDescription product in products) {
            if (product.marketID.CompareTo(marketID) == 0) {
                return product;
            }
        }
        return null; // not founded
    }

    bool TryParseProductInfo(string message, out GoogleProductIDSTemplate[] productInfo) {
        JArray array = JsonConvert.DeserializeObject<JArray>(message);

        GoogleProductIDSTemplate[] productInfoResult = new GoogleProductIDSTemplate[array.Count];
        for (int i = 0; i < array.Count; i++) {
            JToken value = array[i];
            GoogleProductIDSTemplate productInfoTemp = value.ToObject<GoogleProductIDSTemplate>();
            productInfoResult[i] = productInfoTemp;
        }
        
        if (productInfoResult.Length == 0) {
            productInfo = new GoogleProductIDSTemplate[0];
            return false;
        }        
        productInfo = productInfoResult;
        return true;
    }


    /// <summary>
    /// Serializable so the catalog arrays can be edited in the Inspector. Buy receives name,
    /// marketID is the store product ID matched in callbacks, shopItem displays the fetched info,
    /// and completedLocalizationID keys the purchase-success text.
    /// </summary>
    [Serializable]
    public class ProductDescription {
        // product for inapp-purchase. for example:
        // string name = "game_coin_50"
        public string name;
        public string marketID; // productID_GP
        public ProductType type;
        public ShopItem shopItem;
        public string completedLocalizationID;
    }


    public struct ProductRequestResultInfo
    {
        public string productId;
        public string localizedPrice;
        public string title;
        public string description;

        public void Init(string productId, string localizedPrice, string title, string description)
        {
            this.productId = productId;
            this.localizedPrice = localizedPrice;
            this.title = title;
            this.description = description;
        }        
    }


    /// <summary>
    /// Splits the restore message into store IDs.
    /// </summary>
    private static readonly char[] SEPARATOR_FOR_STRING_SPLIT = new char[1] {';'};


}
