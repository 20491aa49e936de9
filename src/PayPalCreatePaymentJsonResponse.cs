using System;
using System.Collections.Generic;

[Serializable]
public class PayPalCreatePaymentJsonResponse
{
    public List<Link> links;

    [Serializable]
    public class Link
    {
        public string href;
    }
}
