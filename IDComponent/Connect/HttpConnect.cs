using System;
using System.IO;
using System.Net;
using System.Text;
using IDComponent.AppResource;
using IDComponent.Utility;

namespace IDComponent.Connect
{
    /// <summary>
    /// The product's HTTPS client for its web servers, through the proxy of the settings when
    /// the caller asks for it.
    /// </summary>
    public class HttpConnect
    {
        private readonly string appPath;
        private readonly string exePath;

        public HttpConnect(string appPath, string exePath)
        {
            this.appPath = appPath;
            this.exePath = exePath;
        }

        /// <summary>
        /// Sends data to https://server + script: in the body for POST, after the script for
        /// other methods. True when the server answered 200; its reply is in response.
        /// </summary>
        public bool ExecutePost(string server, string script, string postData, bool useProxy, string method, ref string response, string contentType)
        {
            try
            {
                bool post = string.Equals(method, "POST", StringComparison.OrdinalIgnoreCase);
                HttpWebRequest request = CreateRequest("https://" + server + script + (post ? string.Empty : postData), method, useProxy);
                if (post)
                    WriteBody(request, postData, contentType);
                int status;
                response = ReadResponse(request, out status);
                return status == 200;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Calls a notify-server API at https://hostPort + path + query; POST sends the query
        /// as the form body. Returns 0 when the server answered (reply in response), 2 when it
        /// refused the token (401: the caller retries without it), 1 on any other failure.
        /// </summary>
        public int HttpWebManagePost(string hostPort, string path, string query, bool useProxy, string method, ref string response)
        {
            try
            {
                bool post = string.Equals(method, "POST", StringComparison.OrdinalIgnoreCase);
                HttpWebRequest request = CreateRequest("https://" + hostPort + path + (post ? string.Empty : query), method, useProxy);
                if (post)
                    WriteBody(request, query.TrimStart('?', '&'), "application/x-www-form-urlencoded");
                int status;
                response = ReadResponse(request, out status);
                return status == 200 ? 0 : status == 401 ? 2 : 1;
            }
            catch (Exception)
            {
                return 1;
            }
        }

        private HttpWebRequest CreateRequest(string url, string method, bool useProxy)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = string.IsNullOrEmpty(method) ? "GET" : method.ToUpperInvariant();
            request.Timeout = 60000;
            request.Proxy = useProxy ? GetProxy() : null;
            return request;
        }

        /// <summary>The manual proxy of the settings ([Proxy] ProxyName, ProxyPort), else the system's.</summary>
        private IWebProxy GetProxy()
        {
            Util util = new Util(appPath, exePath);
            string folder = appPath + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\";
            string ini = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            string type = string.Empty, name = string.Empty, port = string.Empty;
            util.ReadUserProfile(folder, ini, "Proxy", "ProxyType", ref type);
            util.ReadUserProfile(folder, ini, "Proxy", "ProxyName", ref name);
            util.ReadUserProfile(folder, ini, "Proxy", "ProxyPort", ref port);
            if (type == "Manual" && name.Length > 0)
                return new WebProxy(name + (port.Length > 0 ? ":" + port : string.Empty));
            return WebRequest.GetSystemWebProxy();
        }

        private static void WriteBody(HttpWebRequest request, string body, string contentType)
        {
            byte[] data = Encoding.UTF8.GetBytes(body ?? string.Empty);
            request.ContentType = contentType;
            request.ContentLength = data.Length;
            using (Stream stream = request.GetRequestStream())
                stream.Write(data, 0, data.Length);
        }

        private static string ReadResponse(HttpWebRequest request, out int status)
        {
            HttpWebResponse reply;
            try
            {
                reply = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse)
            {
                reply = (HttpWebResponse)ex.Response;
            }
            using (reply)
            using (StreamReader reader = new StreamReader(reply.GetResponseStream(), Encoding.UTF8))
            {
                status = (int)reply.StatusCode;
                return reader.ReadToEnd();
            }
        }
    }
}
