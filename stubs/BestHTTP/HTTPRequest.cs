// Stands in for Best HTTP (BestHTTP): real HTTP through HttpClient, the callback run on the game loop
// (a null response when nothing answers). When GAME_SERVER is set, it takes the place of "https://games.example".
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public enum HTTPMethods { Post }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPRequest
    {
        const string GameServer = "https://games.example";
        static readonly HttpClient client = new HttpClient();

        public byte[] RawData;
        readonly string url;
        readonly OnRequestFinishedDelegate callback;
        readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

        public HTTPRequest(Uri uri, HTTPMethods method, OnRequestFinishedDelegate callback)
        {
            url = uri.OriginalString;
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (!string.IsNullOrEmpty(server) && url.StartsWith(GameServer))
                url = server.TrimEnd('/') + url.Substring(GameServer.Length);
            this.callback = callback;
        }

        public void AddHeader(string name, string value)
        {
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public void Send()
        {
            var message = new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(RawData ?? new byte[0]) };
            foreach (var header in headers)
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
                    message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
            Debug.Log("HTTP POST " + url);
            Task.Run(async () =>
            {
                HTTPResponse response = null;
                string error = null;
                try
                {
                    var answer = await client.SendAsync(message);
                    response = new HTTPResponse(await answer.Content.ReadAsStringAsync());
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
                Engine.Post(() =>
                {
                    if (error != null) Debug.Log("HTTP POST " + url + ": no answer (" + error + ")");
                    callback(this, response);
                });
            });
        }
    }

    public class HTTPResponse
    {
        public string DataAsText;

        internal HTTPResponse(string dataAsText)
        {
            DataAsText = dataAsText;
        }
    }
}
