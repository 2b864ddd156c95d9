// Engine stand-in (not Unity): WWW and WWWForm. A request is a real HTTP POST of the form, sent to
// $WWW_SERVER (which takes the place of the URL's scheme and host); without that setting the request
// ends at once with an error and nothing leaves the machine.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        volatile bool done;
        public string error { get; private set; }
        public string text { get; private set; } = "";
        public bool isDone => done;

        public WWW(string url, WWWForm form)
        {
            var server = Environment.GetEnvironmentVariable("WWW_SERVER");
            if (string.IsNullOrEmpty(server))
            {
                error = "WWW_SERVER is not set, so nothing was sent";
                done = true;
                return;
            }
            var target = server.TrimEnd('/') + new Uri(url).PathAndQuery;
            Task.Run(async () =>
            {
                try
                {
                    var answer = await client.PostAsync(target, new FormUrlEncodedContent(form.fields));
                    text = await answer.Content.ReadAsStringAsync();
                    if (!answer.IsSuccessStatusCode) error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
                }
                catch (Exception e) { error = e.Message; }
                done = true;
            });
        }
    }
}
