/*
 * Sends a GET request through HttpWebRequest, optionally through an HTTP proxy with a user name
 * and password, and fills an HttpResult from the response. Get builds the request and the proxy.
 * It then hands the response to ReadResponse, either from the normal path or from a WebException
 * that carries a server response, so 4xx and 5xx pages still give their status and body. Any other
 * failure sets only StatusDescription, to the exception message.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using DotNet4.Utilities;

namespace RyWeb
{
    /// <summary>
    /// 简单的网页请求,可以通过需要用户名和密码的HTTP代理
    /// </summary>
    public class QuickWeb
    {
        /// <summary>
        /// 代理地址,格式为"ip:端口",为空时不使用代理
        /// </summary>
        public string ProxyIp { get; set; } = "";
        public string ProxyUserName { get; set; } = "";
        public string ProxyPassWord { get; set; } = "";

        /// <summary>
        /// GET请求网址,返回状态码和网页内容;服务器返回错误码时也返回其内容,没有回应时StatusCode为0,StatusDescription为错误信息
        /// </summary>
        public HttpResult Get(string url)
        {
            HttpResult result = new HttpResult();
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                if (!string.IsNullOrEmpty(ProxyIp))
                {
                    WebProxy proxy = new WebProxy("http://" + ProxyIp);
                    // Credentials are attached only when a user name is set; with a name, an empty
                    // password is still sent.
                    if (!string.IsNullOrEmpty(ProxyUserName))
                    {
                        proxy.Credentials = new NetworkCredential(ProxyUserName, ProxyPassWord);
                    }
                    request.Proxy = proxy;
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    ReadResponse(response, result);
                }
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse)
            {
                using (HttpWebResponse response = (HttpWebResponse)ex.Response)
                {
                    ReadResponse(response, result);
                }
            }
            catch (Exception ex)
            {
                result.StatusDescription = ex.Message;
            }
            return result;
        }

        private static void ReadResponse(HttpWebResponse response, HttpResult result)
        {
            result.StatusCode = response.StatusCode;
            result.StatusDescription = response.StatusDescription;
            // UTF-8 is the fallback. An unknown charset name makes GetEncoding throw, and the
            // empty catch swallows that, so UTF-8 stays.
            Encoding encoding = Encoding.UTF8;
            try
            {
                // 文本类型的CharacterSet总不为空,所以只在Content-Type写明charset时才用它,否则按UTF-8
                if (response.ContentType.IndexOf("charset", StringComparison.OrdinalIgnoreCase) >= 0) { encoding = Encoding.GetEncoding(response.CharacterSet); }
            }
            catch { }
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), encoding))
            {
                result.Html = reader.ReadToEnd();
            }
        }
    }
}
