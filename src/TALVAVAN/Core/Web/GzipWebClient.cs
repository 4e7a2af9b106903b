/*
 * WebClient whose HTTP requests ask for gzip or deflate responses and decompress them
 * automatically.
 */
using System;
using System.Net;

namespace TALVAVAN.Core.Web
{
    public class GzipWebClient : WebClient
    {

        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);
            // Only HttpWebRequest has this setting; any other request type is returned unchanged.
            if (request is HttpWebRequest)
            {
                ((HttpWebRequest)request).AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            }
            return request;
        }

    }
}
