// Stands in for the game's server (https://games.example/Baklava/api/...): a small HTTP server on 127.0.0.1.
// Account/Register keeps accounts in gameserver.json in the working folder (an empty name is refused); Shop/PurchaseCoin never answers Successful.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class GameServer
{
    class Account
    {
        public string Password;
        public string UserToken;
    }

    const string AccountsFile = "gameserver.json";
    static string baseUrl;
    static Dictionary<string, Account> accounts;

    /// <summary>Starts the server once; returns its base URL.</summary>
    public static string Start()
    {
        if (baseUrl != null) return baseUrl;
        accounts = File.Exists(AccountsFile)
            ? JsonConvert.DeserializeObject<Dictionary<string, Account>>(File.ReadAllText(AccountsFile))
            : new Dictionary<string, Account>();
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(() => { while (true) Answer(listener.GetContext()); }) { IsBackground = true }.Start();
        return baseUrl = "http://127.0.0.1:" + port;
    }

    static void Answer(HttpListenerContext context)
    {
        string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
        string answer;
        switch (context.Request.Url.AbsolutePath)
        {
            case "/Baklava/api/Account/Register":
                answer = Register(JObject.Parse(body));
                break;
            case "/Baklava/api/Shop/PurchaseCoin":
                answer = JsonConvert.SerializeObject(new { Message = "PurchaseNotVerified" });
                break;
            default:
                context.Response.StatusCode = 404;
                answer = "";
                break;
        }
        byte[] bytes = Encoding.UTF8.GetBytes(answer);
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    static string Register(JObject user)
    {
        lock (accounts)
        {
            string userName = (string)user["UserName"];
            if (string.IsNullOrEmpty(userName))
                return JsonConvert.SerializeObject(new { Message = "InvalidUserName", UserToken = (string)null });
            if (accounts.ContainsKey(userName))
                return JsonConvert.SerializeObject(new { Message = "DuplicateUserName", UserToken = (string)null });
            var account = new Account { Password = (string)user["Password"], UserToken = Guid.NewGuid().ToString() };
            accounts[userName] = account;
            File.WriteAllText(AccountsFile, JsonConvert.SerializeObject(accounts, Formatting.Indented));
            return JsonConvert.SerializeObject(new { Message = "Successful", account.UserToken });
        }
    }
}
