// Stand-in for the store's in-app billing plugin (the Java class com.library.billingandroid.BillingAndroidV3
// that BillingAndroid calls): a plain store. It keeps the listener given to onCreate and answers each
// purchase unpaid through the listener's OnError, unless a test's own call has set PayPurchases; then it
// answers through OnPurchaseResult with a receipt made from the item id and signed with this run's key,
// which the web API stand-in checks.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Billing
{
    public static class Store
    {
        static readonly byte[] key = Guid.NewGuid().ToByteArray();
        static readonly HashSet<string> unused = new HashSet<string>();
        static AndroidJavaProxy listener;
        static int orders;

        /// <summary>Only a test sets this: purchases are then paid.</summary>
        public static bool PayPurchases;

        internal static object Call(string member, object[] args)
        {
            if (member == "onCreate") listener = (AndroidJavaProxy)args[1];
            else if (member == "onDestroy") listener = null;
            else if (member == "BuyItemProduct" && listener != null)
            {
                string item = (string)args[1];
                if (!PayPurchases)
                {
                    listener.Invoke("OnError", "Purchase of " + item + " was not paid");
                    return null;
                }
                string order = "order-" + (++orders);
                string data = new JObject { ["orderId"] = order, ["productId"] = item, ["purchaseTime"] = DateTime.UtcNow.Ticks }.ToString(Newtonsoft.Json.Formatting.None);
                lock (unused) unused.Add(order);
                listener.Invoke("OnPurchaseResult", data, Sign(data));
            }
            return null;
        }

        static string Sign(string data)
        {
            using (var hmac = new HMACSHA256(key)) return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(data)));
        }

        /// <summary>True for a receipt this store signed.</summary>
        public static bool Verify(string data, string signature)
        {
            return data != null && signature == Sign(data);
        }

        /// <summary>True the first time an order is redeemed.</summary>
        public static bool Consume(string orderId)
        {
            lock (unused) return unused.Remove(orderId);
        }
    }
}
