// Stand-in for the PayPal REST API: an access token for the one client id and secret it is given, and
// payments created with such a token. It never approves or executes a payment: what it creates stays unpaid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

public class PayPalStub
{
    /// <summary>Created payments: id, then amount and currency.</summary>
    public readonly Dictionary<string, string> payments = new Dictionary<string, string>();
    readonly HashSet<string> tokens = new HashSet<string>();
    readonly HttpListener listener = new HttpListener();
    readonly string address, basic;

    public PayPalStub(int port, string clientId, string secret)
    {
        address = "http://127.0.0.1:" + port + "/";
        basic = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(clientId + ":" + secret));
        listener.Prefixes.Add(address);
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
                try { Answer(listener.GetContext()); }
                catch (Exception) { }
        }) { IsBackground = true }.Start();
    }

    public void Stop() => listener.Close();

    void Answer(HttpListenerContext context)
    {
        var body = new StreamReader(context.Request.InputStream).ReadToEnd();
        var auth = context.Request.Headers["Authorization"] ?? "";
        object answer;
        lock (payments) answer = context.Request.HttpMethod != "POST" ? null : context.Request.Url.AbsolutePath switch
        {
            "/v1/oauth2/token" => auth == basic && body == "grant_type=client_credentials" ? Token() : 401,
            "/v1/payments/payment" => auth.StartsWith("Bearer ") && tokens.Contains(auth.Substring(7)) ? Payment(body) : 401,
            _ => null
        };
        context.Response.StatusCode = answer as int? ?? (answer == null ? 404 : 200);
        var bytes = Encoding.UTF8.GetBytes(answer is int || answer == null ? "{}" : JsonSerializer.Serialize(answer));
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes);
        context.Response.Close();
    }

    object Token()
    {
        var token = "A21" + Guid.NewGuid().ToString("N");
        tokens.Add(token);
        return new { scope = "openid", access_token = token, token_type = "Bearer", app_id = "APP-STANDIN", expires_in = 32400 };
    }

    object Payment(string body)
    {
        string total, currency;
        try
        {
            var amount = JsonNode.Parse(body)["transactions"][0]["amount"];
            total = (string)amount["total"];
            currency = (string)amount["currency"];
        }
        catch (Exception) { return 400; }
        if (total == null || currency == null) return 400;
        var id = "PAY-" + Guid.NewGuid().ToString("N").ToUpperInvariant();
        payments[id] = total + " " + currency;
        var self = address + "v1/payments/payment/" + id;
        return new
        {
            id, intent = "sale", state = "created",
            links = new[]
            {
                new { href = self, rel = "self", method = "GET" },
                new { href = address + "checkoutnow?paymentId=" + id, rel = "approval_url", method = "REDIRECT" },
                new { href = self + "/execute", rel = "execute", method = "POST" }
            }
        };
    }

    public static void Main(string[] args)
    {
        new PayPalStub(int.Parse(args[0]), args[1], args[2]);
        Console.WriteLine("PayPal stand-in on http://127.0.0.1:" + args[0]);
        Thread.Sleep(Timeout.Infinite);
    }
}
