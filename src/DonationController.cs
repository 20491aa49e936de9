/*
 * Starts PayPal donations from fixed buttons or a typed amount of at least 5, and shows a popup
 * while the requests run. donate chains two coroutines: the token request's success callback
 * starts the payment request with that token. Both requests share one error callback that logs the
 * error and hides the popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DonationController : MonoBehaviour
{
    
    public InputField input;

    public int numberToClamp;

	public GameObject popup;

    void Start()
    {
        if (input.text.Length == 0) { 
            input.text = "0";
        }
        
    }

    public void onQuantityChange()
    {
        Int32.TryParse(input.text, out numberToClamp);
        // The lower bound is 5, but the upper bound is the value plus 5, so larger numbers are
        // kept. Example: 3 becomes 5 and 20 stays 20.
        numberToClamp = Mathf.Clamp(numberToClamp, 5, numberToClamp+5);
        input.text = numberToClamp.ToString();
    }

	public void fixedDonation(int quantity){
        donate(quantity);
	}

	public void customDonation(){
        if (input.text.Length > 0)
        {
            int number;
            Int32.TryParse(input.text, out number);
            // Amounts under 5, or text that doesn't parse, start no request.
            if (number >= 5)
            {
                donate(number);
            }
        }
	}

	private void donate(int quantity){
        Action<string> errorCallback = (err) => {
            Debug.LogError("ERROR AL DONAR: " + err);
			// Hide
			popup.SetActive(false);
			return;
		};

		// Show
		popup.SetActive(true);
		StartCoroutine(PaypalService.donate(
			(token) => {
				StartCoroutine(PaypalService.createPayment(
                    token, 
					quantity,
					() => {
						// Hide
						popup.SetActive(false);
						return;
					},
                    errorCallback
				));
				return;
			},
            errorCallback
		));
	}
}
