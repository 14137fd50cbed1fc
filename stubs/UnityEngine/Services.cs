// Stand-in for Unity's scene manager, coroutine waits, networking (WWW), ad service and billing (Purchasing).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction { }

    /// <summary>Waits in scaled time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Its progress rises over some frames; when done, the scene loads at the end of that frame.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    /// <summary>
    /// A real HTTP request: GET, or POST of the form. The GAME_SERVER setting (such as http://127.0.0.1:8088) sends every
    /// request to that server with its path kept; unset, a request goes where its URL says.
    /// </summary>
    public sealed class WWW : YieldInstruction
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        internal readonly Task task;
        public string text { get; private set; } = "";
        public string error { get; private set; }
        public bool isDone => task.IsCompleted;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            task = Send(Route(url), form);
        }

        static string Route(string url)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out var u)) return url;
            return server.TrimEnd('/') + u.PathAndQuery;
        }

        async Task Send(string url, WWWForm form)
        {
            try
            {
                var answer = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                text = await answer.Content.ReadAsStringAsync();
                if (!answer.IsSuccessStatusCode) error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }

    public sealed class Ping { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame; an unknown name is logged as an error.</summary>
        public static void LoadScene(string sceneName) => Host.RequestScene(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName) => Host.LoadAsync(sceneName);
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    /// <summary>Ad service stand-in: ready once initialised; an ad plays for one frame, then reports its result.</summary>
    public static class Advertisement
    {
        static bool initialized;
        /// <summary>The result the next ads report: Finished unless a test chooses another.</summary>
        public static ShowResult result = ShowResult.Finished;
        public static int shown;

        public static void Initialize(string gameId, bool testMode) => initialized = true;
        public static bool IsReady() => initialized;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            shown++;
            Debug.Log("Ad " + placementId);
            var r = result;
            Host.NextFrame(() => showOptions?.resultCallback?.Invoke(r));
        }
    }
}

namespace UnityEngine.Purchasing
{
    using UnityEngine.Events;

    public sealed class ProductDefinition
    {
        public string id;
    }

    public sealed class Product
    {
        public ProductDefinition definition;
        public Product(string id) { definition = new ProductDefinition { id = id }; }
    }

    /// <summary>
    /// Billing stand-in: a store button asks the store for its product when clicked. The store answers unpaid;
    /// only a test's own call to AnswerPaid makes it answer paid, and then the product goes to onPurchaseComplete.
    /// </summary>
    public sealed class IAPButton : MonoBehaviour
    {
        public class OnPurchaseCompletedEvent : UnityEvent<Product> { }
        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();

        static bool paid;
        public static void AnswerPaid(bool answer) => paid = answer;

        void Start() => GetComponent<UI.Button>().onClick.AddListener(Purchase);

        void Purchase()
        {
            if (!paid)
            {
                Debug.Log("Purchase of " + productId + " failed: unpaid");
                return;
            }
            onPurchaseComplete.Invoke(new Product(productId));
        }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>The scripts import this namespace; the WWW they use lives in UnityEngine.</summary>
    internal static class Namespace { }
}
