/*
 * Connects the game's purchasable products to Unity IAP. Start loads a per-product purchase count
 * from PlayerPrefs, then initialization registers every product id, and on success GetProduct
 * copies store titles and prices into menu answer labels. BuyProductID starts a purchase while
 * pausing is ignored, and ProcessPurchase or OnPurchaseFailed resume pausing, with matched
 * purchases counted and passed to Donate. Restoring checks the receipts of products 5 and 7 to
 * unlock the cat and infinite revive.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections;

[System.Serializable]
public class Purchaser : MonoBehaviour, IStoreListener
{
    private IStoreController store;
    private IExtensionProvider provider;
    public ProductClass[] products;
    public static Purchaser use;

    public IEnumerator Start()
    {
        use = this;
        // One digit is read every 4 characters: a 9-character string gives products 0, 1 and 2
        // their save counts.
        string saves = PlayerPrefs.GetString("assembly-info");
        for (int i = 0; i < products.Length && i * 4 < saves.Length; i++)
        {
            products[i].save = System.Convert.ToInt32(saves[i * 4].ToString());
        }
        yield return new WaitForEndOfFrame();
        InitializePurchasing(false);
    }

    public void InitializePurchasing(bool force)
    {
        // force re-registers the products even when the store is already connected.
        if (IsInitialized() && !force)
        {
            return;
        }
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        for (int b = 0; b < products.Length; b++)
        {
            builder.AddProduct(products[b].id, products[b].type);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        store = controller;
        provider = extensions;
        StartCoroutine(GetProduct());
    }

    public IEnumerator GetProduct()
    {
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < products.Length; i++)
        {
            products[i].product = store.products.WithID(products[i].id);
            if (products[i].product != null)
            {
                string name = products[i].product.metadata.localizedTitle;
                // On Android only the text before the first '(' is kept, so "Cat (Game)" becomes
                // "Cat "; elsewhere a space is appended, giving labels like "Cat ($0.99)".
                if (Application.platform == RuntimePlatform.Android)
                {
                    name = name.Split('(')[0];
                }
                else
                {
                    name = name + " ";
                }
                products[i].name = name;
                products[i].price = products[i].product.metadata.localizedPriceString;
                // A menuNum.x of 0 means no menu entry; otherwise x picks the action event and y
                // its answer.
                if (products[i].menuNum.x != 0)
                {
                    Cont.use.actionEvents[(int)products[i].menuNum.x].@event.answer[(int)products[i].menuNum.y].name = products[i].name + "(" + products[i].price + ")";
                }
            }
        }
        for (int i = 0; i < products.Length; i++)
        {
            // A prNum of -1 means no linked product; when the linked product has the same price
            // string, its menu answer is hidden.
            if (products[i].prNum != -1 && products[i].price == products[products[i].prNum].price)
            {
                ProductClass previous = products[products[i].prNum];
                Cont.use.actionEvents[(int)previous.menuNum.x].@event.answer[(int)previous.menuNum.y].hide = true;
            }
        }
        // Once the cat is owned, product 5's answer label is replaced with localized text 86.
        if (Cont.use.data.cat)
        {
            Cont.use.actionEvents[(int)products[5].menuNum.x].@event.answer[(int)products[5].menuNum.y].name = Localization.GetText(86);
        }
    }

    public void RestorePurchase(int text)
    {
        Debug.Log("Test");
        // Only Apple platforms restore through the store, and the callback ignores the result and
        // rechecks receipts. A text of 1 enables the user messages.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            IAppleExtensions apple = provider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions(result => Restored(text == 1));
        }
        else if (text == 1)
        {
            Cont.use.Error("恢复失败");
        }
    }

    public void Restored(bool text)
    {
        // Needs products 5 and 7 to have been found by GetProduct, since their product fields are
        // read directly.
        if (products[5].product.hasReceipt)
        {
            Cont.use.data.cat = true;
            Cont.use.catObject.gameObject.SetActive(true);
        }
        if (products[7].product.hasReceipt)
        {
            Cont.use.data.infRevive = true;
            if (Cont.use.player.dead)
            {
                Cont.use.Revil();
            }
        }
        if (text)
        {
            StartCoroutine(Cont.use.ResetText(1));
            Cont.use.helpText[0] = Localization.GetText(198);
            Cont.use.helpText[1] = "Purshase restored.";
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason: " + error);
        // Retries every second for as long as initialization keeps failing.
        StartCoroutine(RestartInitialization());
    }

    public IEnumerator RestartInitialization()
    {
        yield return new WaitForSeconds(1f);
        InitializePurchasing(false);
    }

    public bool IsInitialized()
    {
        // Both fields are set only in OnInitialized.
        return store != null && provider != null;
    }

    public void BuyProductID(int productId)
    {
        if (IsInitialized())
        {
            if (products[productId].product != null && products[productId].product.availableToPurchase)
            {
                // An owned product is not bought again; its unlocks are reapplied through Restored
                // with a message.
                if (!products[productId].product.hasReceipt)
                {
                    // IgnorePause(true) is undone in ProcessPurchase or OnPurchaseFailed.
                    Cont.use.IgnorePause(true);
                    store.InitiatePurchase(products[productId].product);
                }
                else
                {
                    Restored(true);
                }
            }
            else
            {
                Cont.use.Error("Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Cont.use.Error("不允许氪金哦~");
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        bool found = false;
        for (int b = 0; b < products.Length; b++)
        {
            // Ids are matched ordinally, and each matching entry increments its in-memory count
            // and donates its donateNum.
            if (string.Equals(args.purchasedProduct.definition.id, products[b].id, System.StringComparison.Ordinal))
            {
                products[b].save = products[b].save + 1;
                Cont.use.Donate(products[b].donateNum, true);
                found = true;
            }
        }
        if (!found)
        {
            Cont.use.Error(string.Format("ProcessFAIL: Product: '{0}'", args.purchasedProduct.definition.id));
        }
        Cont.use.IgnorePause(false);
        // Complete tells Unity IAP the purchase is finished, even when no product matched.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Cont.use.Error(string.Format("Reason: {1}", product.definition.storeSpecificId, failureReason));
        Cont.use.IgnorePause(false);
    }

    /// <summary>
    /// Holds per-product settings and store data. GetProduct fills product, name and price, while
    /// Start and ProcessPurchase set save.
    /// </summary>
    [System.Serializable]
    public class ProductClass
    {
        public string name;
        public string id;
        public ProductType type;
        public int donateNum;
        public Product product;
        public int save;
        public string price;
        public Vector2 menuNum;
        public int prNum;
    }
}
