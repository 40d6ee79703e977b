// Stands in for Best HTTP (BestHTTP): real HTTP through HttpClient, the callback run on the game loop at the
// next frame (a null response when nothing answers). When GAME_SERVER is set, it takes the place of "https://games.example".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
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
            // Game time stands still while the request travels: the answer is read here and its callback runs on the game loop at the next frame.
            HTTPResponse response = null;
            try
            {
                var answer = client.Send(message);
                response = new HTTPResponse(new StreamReader(answer.Content.ReadAsStream()).ReadToEnd());
            }
            catch (Exception e)
            {
                Debug.Log("HTTP POST " + url + ": no answer (" + e.Message + ")");
            }
            Engine.Post(() => callback(this, response));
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
