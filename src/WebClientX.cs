/*
 * The web client the XML import downloads photos with: a WebClient whose requests give up after a
 * time limit, so that an unreachable photo URL fails the one download instead of holding the import.
 */
using System;
using System.Net;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// 带超时的 WebClient
    /// </summary>
    public class WebClientX : WebClient
    {
        /// <summary>
        /// Time limit of one request, in milliseconds
        /// </summary>
        private const int TimeoutMilliseconds = 30000;

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            if (request != null)
            {
                request.Timeout = TimeoutMilliseconds;
            }
            return request;
        }
    }
}
