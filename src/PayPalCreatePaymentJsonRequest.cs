/*
 * Serializable model of a PayPal create-payment request body. JsonUtility reads it from a JSON
 * template and writes it back, so field names must match the JSON keys exactly.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PayPalCreatePaymentJsonRequest
{
    public string intent;
    public Payer payer;
    public List<Transaction> transactions;
    public RedirectUrls redirect_urls;

    [Serializable]
    public class Payer
    {
        public string payment_method;
    }

    [Serializable]
    public class Transaction
    {
        public Amount amount;
        public ItemList item_list;
        public string description;
        public string invoice_number;
    }

    [Serializable]
    public class Amount
    {
        /// <summary>
        /// Amounts, quantities and prices are strings, as they are in the JSON body.
        /// </summary>
        public string total;
        public string currency;
    }

    [Serializable]
    public class Item
    {
        public string name;
        public string description;
        public string quantity;
        public string price;
        public string currency;
    }

    [Serializable]
    public class ItemList
    {
        public List<Item> items;
    }

    [Serializable]
    public class RedirectUrls
    {
        /// <summary>
        /// URLs PayPal redirects to after the buyer approves or cancels, taken from the template.
        /// </summary>
        public string return_url;
        public string cancel_url;
    }
}
