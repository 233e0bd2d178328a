// Stand-in for DotNet4.Utilities.HttpResult (outside code, not served as a package):
// the reply of an HTTP request as RyWeb.QuickWeb gives it back.
using System.Net;

namespace DotNet4.Utilities
{
    /// <summary>
    /// Status and body of an HTTP reply; when no reply came, StatusCode is 0 and
    /// StatusDescription holds the error.
    /// </summary>
    public class HttpResult
    {
        public HttpStatusCode StatusCode { get; set; }
        public string StatusDescription { get; set; } = "";
        public string Html { get; set; } = "";
    }
}
