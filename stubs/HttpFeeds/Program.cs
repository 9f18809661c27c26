// STAND-IN for two HTTP services that cannot be had here: the election results feed
// (ResultsDataUrl, read by ResultsRepository) and the share statistics service
// (ShareServiceUrl, read by ShareStatsRepository through ApiRequest). Not the real services.
// Listens on http://127.0.0.1:9200/.
//   /share?baseUrl=...&metricTypes=a,b&maxHours=N  computed from <data dir>/share.json: the items whose
//       Url starts with baseUrl and whose Created lies within maxHours of now, Shares summed over the
//       requested metric types. The file's times are relative to now (CreatedHoursAgo, PublishedHoursAgo).
//   any other path: the file <data dir>/<path>.json, as the static feed serves it (404 if there is none).
// Usage: mono HttpFeeds.exe [data dir]   (default: the data folder of this project)
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace EVVEVAN.Stubs.HttpFeeds
{
    public static class Program
    {
        private class ShareData
        {
            public string Title { get; set; }
            public string Url { get; set; }
            public string TeaserImageUrl { get; set; }
            public double CreatedHoursAgo { get; set; }
            public double? PublishedHoursAgo { get; set; }
            public Dictionary<string, int> Shares { get; set; }
        }

        public static void Main(string[] args)
        {
            var dataDir = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../data");
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:9200/");
            listener.Start();
            Console.WriteLine("HttpFeeds stand-in on http://127.0.0.1:9200/, data in " + Path.GetFullPath(dataDir));

            while (true)
            {
                var context = listener.GetContext();
                var status = 200;
                string json;
                try
                {
                    json = Answer(context.Request, dataDir);
                    if (json == null)
                    {
                        status = 404;
                        json = "{}";
                    }
                }
                catch (Exception e)
                {
                    status = 500;
                    json = JsonConvert.SerializeObject(e.Message);
                }
                Console.WriteLine(status + " " + context.Request.RawUrl);

                var bytes = Encoding.UTF8.GetBytes(json);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private static string Answer(HttpListenerRequest request, string dataDir)
        {
            var path = request.Url.AbsolutePath.Trim('/');
            if (path == "share")
            {
                return JsonConvert.SerializeObject(Share(Path.Combine(dataDir, "share.json"), request.QueryString));
            }

            var file = Path.Combine(dataDir, path + ".json");
            return File.Exists(file) ? File.ReadAllText(file, Encoding.UTF8) : null;
        }

        private static IEnumerable<object> Share(string file, NameValueCollection query)
        {
            var baseUrl = query["baseUrl"] ?? "";
            var metricTypes = (query["metricTypes"] ?? "").Split(',');
            var now = DateTime.Now;
            var oldest = now.AddHours(-int.Parse(query["maxHours"]));

            return JsonConvert.DeserializeObject<List<ShareData>>(File.ReadAllText(file, Encoding.UTF8))
                .Select(i => new
                {
                    i.Title,
                    i.Url,
                    i.TeaserImageUrl,
                    Created = now.AddHours(-i.CreatedHoursAgo),
                    Published = i.PublishedHoursAgo.HasValue ? now.AddHours(-i.PublishedHoursAgo.Value) : (DateTime?)null,
                    Shares = metricTypes.Sum(m => i.Shares.TryGetValue(m, out var n) ? n : 0)
                })
                .Where(i => i.Url.StartsWith(baseUrl, StringComparison.Ordinal) && i.Created >= oldest)
                .ToList();
        }
    }
}
