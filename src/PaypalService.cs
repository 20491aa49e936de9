/*
 * Calls the PayPal REST API in two steps through Unity's WWW class. donate posts client
 * credentials to the OAuth token endpoint and passes the access token to its callback.
 * createPayment then posts a payment built from a JSON template with that token and opens a
 * returned link in the browser. Both are coroutines that must run under StartCoroutine, and they
 * report failure through errorCallback with the WWW error text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class PaypalService {
	
	public static IEnumerator donate(Action<string> successCallback, Action<string> errorCallback) {
		
		var headers = new Dictionary<string, string>();
		// The sandbox flag picks which credential pair is used, both read from Properties.
		string clientId = Properties.PaypalProperties.sandbox ? Properties.PaypalProperties.clientIDSandbox : Properties.PaypalProperties.clientID;
		string secret = Properties.PaypalProperties.sandbox ? Properties.PaypalProperties.secretSandbox : Properties.PaypalProperties.secret;

		string credentials = clientId + ":" + secret;
		headers.Add("Accept", "application/json");
		headers.Add("Accept-Language", "en_US");
		// HTTP Basic auth: the client ID and secret are joined by a colon and Base64-encoded.
		headers.Add("Authorization", "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(credentials)));

		var postData = new WWWForm();
		// Passing a form body makes WWW send a POST with grant_type client_credentials.
		postData.AddField( "grant_type", "client_credentials" );

		var endpointURL = Properties.PaypalProperties.apiURL + "/v1/oauth2/token";
		WWW www = new WWW( endpointURL, postData.data, headers );

		Debug.Log ("GET TOKEN: " + endpointURL);

		// Suspends until the request finishes; a null error counts as success.
		yield return www;

		if ( www.error == null ) {
			Debug.Log ("WWW Ok!");
			var response = JsonUtility.FromJson<PayPalGetAccessTokenJsonResponse>(www.text);
            successCallback(response.access_token);
		} else {
            errorCallback(www.error);
        }
	}
	
	
	public static IEnumerator createPayment(string accessToken, int quantity, Action successCallback, Action<string> errorCallback) {
		
		// Headers
		var headers = new Dictionary<string, string>();
		headers.Add("Content-Type", "application/json");
		headers.Add("Authorization", "Bearer " + accessToken);
		
		// The request object is serialized to JSON and sent as UTF-8 bytes, which also makes this
		// a POST.
		var formData = Encoding.UTF8.GetBytes(JsonUtility.ToJson(createRequest(quantity)));
		
		var endpointURL = Properties.PaypalProperties.apiURL + "/v1/payments/payment";
		WWW www = new WWW(endpointURL, formData, headers);
		
		Debug.Log ("CREATE PAYMENT: " + endpointURL);
		
		yield return www;
		
		if ( www.error == null ) {
			Debug.Log ("WWW Ok! Full Text: " + www.text);
			var response = JsonUtility.FromJson<PayPalCreatePaymentJsonResponse>(www.text);

			Debug.Log ("ABRIENDO NAVEGADOR ");
            successCallback();
            // successCallback runs first, so the popup hides before the browser opens the second
            // link in the response.
            Application.OpenURL(response.links[1].href);
        } else {
            errorCallback(www.error);
        }
	}
	
	/// <summary>
	/// Loads the body from Resources General/CreatePaymentRequestBody and overwrites the first
	/// transaction and its first item, so the template must contain both. Amount and price become
	/// the quantity in EUR, and a new GUID gives each request its own invoice number. Example:
	/// quantity 10 sets both total and price to "10".
	/// </summary>
	private static PayPalCreatePaymentJsonRequest createRequest (int quantity) {

		var file = Resources.Load("General/CreatePaymentRequestBody") as TextAsset;
		var request = JsonUtility.FromJson<PayPalCreatePaymentJsonRequest>(file.text);
		request.transactions[0].amount.total = quantity.ToString();
		request.transactions[0].amount.currency = "EUR";
		request.transactions[0].description = "Donacion para Lumen Editorial";
		request.transactions[0].invoice_number = Guid.NewGuid().ToString ();
		request.transactions[0].item_list.items[0].name = "Donacion";
		request.transactions[0].item_list.items[0].description = "Vidas cruzadas";
		request.transactions[0].item_list.items[0].price = quantity.ToString();
		request.transactions[0].item_list.items[0].currency = "EUR";

		return request;
	}
}
