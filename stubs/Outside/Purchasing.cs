// Stand-in for Unity IAP (UnityEngine.Purchasing): no store here; every purchase is unpaid unless a test marks it bought.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public class ProductDefinition
    {
        public ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; }
    }

    public class Product
    {
        public Product(string id)
        {
            definition = new ProductDefinition(id);
        }

        public ProductDefinition definition { get; }
    }

    // The billing answer. Only a test's own SetBought call makes a product paid or a subscription active.
    public static class StoreStandIn
    {
        private static readonly HashSet<string> _bought = new HashSet<string>();

        static StoreStandIn()
        {
            Engine.Resetting += _bought.Clear;
        }

        public static void SetBought(string productId)
        {
            _bought.Add(productId);
        }

        public static bool Purchase(string productId, out PurchaseFailureReason reason)
        {
            reason = PurchaseFailureReason.PurchasingUnavailable;
            bool paid = _bought.Contains(productId);
            Debug.Log("Store stand-in: purchase of " + productId + (paid ? " completed" : " failed (" + reason + ")"));
            return paid;
        }

        public static bool IsSubscribed(string productId) => _bought.Contains(productId);
    }

    // Unity IAP's codeless purchase button: a click on its Button asks the store and raises the matching event.
    public class IAPButton : MonoBehaviour
    {
        [Serializable]
        public class OnPurchaseCompletedEvent : UnityEvent<Product> { }

        [Serializable]
        public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }

        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        private void Start()
        {
            Button button = GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(PurchaseProduct);
            }
        }

        public void PurchaseProduct()
        {
            var product = new Product(productId);
            if (StoreStandIn.Purchase(productId, out PurchaseFailureReason reason))
            {
                onPurchaseComplete.Invoke(product);
            }
            else
            {
                onPurchaseFailed.Invoke(product, reason);
            }
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    // The receipt keys stay scrambled: there is no decoder here.
    public static class Obfuscator
    {
        public static byte[] DeObfuscate(byte[] data, int[] order, int key)
        {
            throw new NotSupportedException("Receipt key decoding is not available in this build.");
        }
    }
}
