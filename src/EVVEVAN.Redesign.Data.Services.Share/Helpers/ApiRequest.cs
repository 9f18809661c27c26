using System.IO;
using System.Net;
using Newtonsoft.Json;

namespace EVVEVAN.Redesign.Data.Services.Helpers
{
    public static class ApiRequest
    {
        /// <summary>
        /// Gets uri and reads its json body into T
        /// </summary>
        /// <param name="timeout">Timeout in milliseconds</param>
        /// <param name="uri"></param>
        /// <returns></returns>
        public static T GetData<T>(int timeout, string uri)
        {
            // The timeout is in milliseconds. GetResponse throws WebException on a timeout or a
            // non-success status. The whole body is read into memory before parsing.
            var request = (HttpWebRequest)WebRequest.Create(uri);
            request.Timeout = timeout;

            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
            }
        }
    }
}
