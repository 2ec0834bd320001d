using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MinoDor.Model.LanvenexRegistration
{
    /// <summary>
    /// The online check of a Lanvenex serial. The serial server's address is the setting
    /// <see cref="ServerSetting"/> (an environment variable, e.g. <c>http://127.0.0.1:5000</c>).
    /// </summary>
    public static class LanvenexRegistration
    {
        public const string ServerSetting = "MINODOR_SERIAL_SERVER";

        private const string DefaultServer = "https://serial.example";

        /// <summary>
        /// Asks the serial server (<c>POST /serial/check</c> with <c>{"app", "serial", "email"}</c>) whether the
        /// serial is valid; its answer is <c>{"valid": true|false}</c>.
        /// </summary>
        /// <exception cref="ArgumentNullException">appName or serial is empty (ParamName names which).</exception>
        /// <exception cref="WebException">The server cannot be reached or answers with an error status.</exception>
        /// <exception cref="JsonReaderException">The answer is not a JSON object.</exception>
        public static async Task<bool> SerialOnlineCheck(string appName, string serial, string email)
        {
            if (string.IsNullOrEmpty(appName)) throw new ArgumentNullException(nameof(appName));
            if (string.IsNullOrEmpty(serial)) throw new ArgumentNullException(nameof(serial));

            var server = Environment.GetEnvironmentVariable(ServerSetting);
            if (string.IsNullOrEmpty(server)) server = DefaultServer;

            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                var answer = await client.UploadStringTaskAsync(server.TrimEnd('/') + "/serial/check",
                    JsonConvert.SerializeObject(new { app = appName, serial, email }));

                return (bool?)JObject.Parse(answer)["valid"] == true;
            }
        }
    }
}
