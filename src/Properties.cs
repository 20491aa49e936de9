/*
 * Holds shared constants: the page count and save-file name that StorageController uses, the
 * number of strips on each page, and the PayPal credentials with the API address.
 */
using UnityEngine;

public class Properties
{
    /// <summary>
    /// This is the upper bound of the valid page range, so loadPage accepts a stored page only from
    /// 1 up to this value.
    /// </summary>
    public static readonly int TOTAL_PAGES = 54;
    public static readonly string STORAGE_PAGE_PATH = "/page.d";
    /// <summary>
    /// Each entry gives the strip count for one page, in page order.
    /// </summary>
    public static readonly int[] PAGE_STRIPS = { 4, 7, 7, 6, 7, 6, 4, 8, 7, 5, 5, 5, 5, 9, 5, 5, 6, 4, 7, 5, 7, 8, 5, 6, 5, 4, 5, 6, 9, 6, 7, 7, 8, 10, 9, 7, 7, 9, 6, 8, 11, 13, 13, 8, 11, 12, 6, 4, 11, 6, 6, 9, 7 };

    public static class PaypalProperties
    {
        public const bool sandbox = false;
        public const string clientIDSandbox = "YOUR_PAYPAL_SANDBOX_CLIENT_ID";
        public const string secretSandbox = "YOUR_PAYPAL_SANDBOX_SECRET";
        public const string clientID = "YOUR_PAYPAL_CLIENT_ID";
        public const string secret = "YOUR_PAYPAL_SECRET";
        /// <summary>
        /// Address of the PayPal REST API; the environment variable PAYPAL_API_URL points it elsewhere.
        /// </summary>
        public static readonly string apiURL = System.Environment.GetEnvironmentVariable("PAYPAL_API_URL") ?? "https://api.paypal.com";
    }

}
