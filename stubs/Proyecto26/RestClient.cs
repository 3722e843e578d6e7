// Stand-in for the RestClient package (Proyecto26), written from the game's calls: JSON over HTTP.
// The setting GAME_SERVER (for example http://127.0.0.1:5080) is the base address of the game server
// on this machine: a request to https://HOST/PATH goes to GAME_SERVER/HOST/PATH; without it every
// request fails. As in the real client, callbacks come from a coroutine on a later frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using UnityEngine;

namespace Proyecto26
{
    /// <summary>
    /// Each request runs synchronously through one shared HttpClient with a 5-second timeout, so
    /// the frame is blocked until the request ends, and only the callback is put off a frame by a
    /// persistent runner object; the real client sends through a UnityWebRequest coroutine without
    /// blocking.
    /// </summary>
    public class RequestException : Exception
    {
        public RequestException(string message) : base(message) { }
    }

    public class ResponseHelper
    {
        public byte[] Data;
        public string Text { get { return Encoding.UTF8.GetString(Data); } }
    }

    /// <summary>Resolved once with the answer, or rejected with the error when the request fails.</summary>
    public class Promise<T>
    {
        readonly List<Action<T>> callbacks = new List<Action<T>>();
        readonly List<Action<Exception>> errorCallbacks = new List<Action<Exception>>();
        bool resolved;
        T value;
        Exception error;

        internal void Resolve(T v)
        {
            resolved = true;
            value = v;
            foreach (Action<T> c in callbacks) c(v);
        }
        internal void Reject(Exception e)
        {
            error = e;
            foreach (Action<Exception> c in errorCallbacks) c(e);
        }
        public Promise<T> Catch(Action<Exception> onRejected)
        {
            if (error != null) onRejected(error); else errorCallbacks.Add(onRejected);
            return this;
        }
        public Promise<T> Then(Action<T> onResolved)
        {
            if (resolved) onResolved(value); else callbacks.Add(onResolved);
            return this;
        }
        public Promise<U> Then<U>(Func<T, U> onResolved)
        {
            Promise<U> next = new Promise<U>();
            // A rejection of this promise never reaches next, and an exception thrown by
            // onResolved is not caught, while RSG promises reject the chained promise in both
            // cases.
            Then(v => next.Resolve(onResolved(v)));
            return next;
        }
    }

    public static class RestClient
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        public static void Get(string url, Action<RequestException, ResponseHelper> callback, Action<float> progress)
        {
            Send(HttpMethod.Get, url, null, callback);
        }
        public static Promise<T> Get<T>(string url) { return Request<T>(HttpMethod.Get, url, null); }
        public static Promise<T> Put<T>(string url, object body) { return Request<T>(HttpMethod.Put, url, body); }
        public static Promise<T> Patch<T>(string url, object body) { return Request<T>(HttpMethod.Patch, url, body); }

        static Promise<T> Request<T>(HttpMethod method, string url, object body)
        {
            Promise<T> promise = new Promise<T>();
            Send(method, url, body, (error, response) =>
            {
                if (error == null) promise.Resolve(JsonUtility.FromJson<T>(response.Text));
                else promise.Reject(error);
            });
            return promise;
        }

        static void Send(HttpMethod method, string url, object body, Action<RequestException, ResponseHelper> callback)
        {
            RequestException error = null;
            ResponseHelper response = null;
            try
            {
                string server = Environment.GetEnvironmentVariable("GAME_SERVER");
                if (string.IsNullOrEmpty(server)) throw new RequestException("Cannot resolve destination host");
                HttpRequestMessage request = new HttpRequestMessage(method, server.TrimEnd('/') + "/" + url.Substring(url.IndexOf("://") + 3));
                if (body != null) request.Content = new StringContent(JsonUtility.ToJson(body), Encoding.UTF8, "application/json");
                HttpResponseMessage answer = client.Send(request);
                byte[] data = answer.Content.ReadAsByteArrayAsync().Result;
                if (!answer.IsSuccessStatusCode) throw new RequestException("HTTP/1.1 " + (int)answer.StatusCode + " " + answer.ReasonPhrase);
                response = new ResponseHelper { Data = data };
            }
            catch (RequestException e) { error = e; }
            catch (Exception e) { error = new RequestException(e.InnerException != null ? e.InnerException.Message : e.Message); }
            Later(() => callback(error, response));
        }

        static Runner runner;
        static void Later(Action call)
        {
            if (!runner)
            {
                GameObject go = new GameObject("RestClient");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            runner.StartCoroutine(Runner.After(call));
        }
        class Runner : MonoBehaviour
        {
            internal static IEnumerator After(Action call)
            {
                yield return null;
                call();
            }
        }
    }
}
