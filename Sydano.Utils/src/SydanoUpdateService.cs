/*
 * Fetches an XML update description from a URL on a thread-pool thread and compares its version
 * with the caller's.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Sydano.Utils
{
    public class SydanoUpdateService
    {
        private readonly string _url;
        private readonly Action<string> _logger;

        public SydanoUpdateService(string url, Action<string> logger)
        {
            _url = url;
            _logger = logger;
        }

        /// <summary>
        /// Returns null when the download, parsing or version check throws, in which case the
        /// message goes to the logger. It also returns null when the response is blank. Otherwise
        /// Item1 tells whether the published version is newer.
        /// </summary>
        public async Task<Tuple<bool?, SydanoUpdateInfoModel>> CheckUpdate(Version currentVersion)
        {
            try{
                return await Task.Run(() => DownloadUpdateInfo(currentVersion));
            }catch(Exception e){
                _logger?.Invoke("SydanoUpdateService -- "+e.Message);
                return null;
            }

        }

        private Tuple<bool?, SydanoUpdateInfoModel> DownloadUpdateInfo(Version currentVersion)
        {
            string text;
            using (WebClient webClient = new WebClient())
            {
                using (var stream = webClient.OpenRead(_url))
                {
                    var streamReader = new StreamReader(stream);
                    text = streamReader.ReadToEnd();
                    streamReader.Dispose();
                }
            }

            if (string.IsNullOrWhiteSpace(text)) return null;

            var sydanoUpdateInfoModel = SydanoUpdateInfoModel.FromString(text);

            // Published "2.1.0" against current 2.0.5 gives true, and an equal version gives
            // false. Version.Parse throws on a missing or malformed value, which CheckUpdate
            // catches.
            return Tuple.Create((bool?)(Version.Parse(sydanoUpdateInfoModel.ProductVersion) > currentVersion), sydanoUpdateInfoModel);
        }
    }
}
