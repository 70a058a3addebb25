/*
 * Builds an HTTP or HTTPS request from a ConnectionParams, writes a form-encoded body when the
 * method is POST, and reads the reply back as text. GetRequestStream is called first, and its
 * WebRequest is then passed to GetResponse, which performs the exchange. For https URLs it sets
 * the static ServicePointManager callback and protocol, so those choices carry over to every later
 * request in the process. Both methods catch all exceptions and return null or an empty string
 * instead of throwing.
 */
using System;
using System.Text;
using System.IO;
using System.Net;
using System.Net.Security;

namespace RemoteManagement
{
    class Connect
    {
        /// <summary>
        /// Accepts the server certificate only when the policy check reports no errors, so a name
        /// mismatch or a chain problem rejects the connection.
        /// </summary>
        private bool AcceptAllCertifications(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certification, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        public WebRequest GetRequestStream(ConnectionParams connectParams)
        {
            string reqURL = "";
            Stream reqStream = null;
            WebProxy wProxy = new WebProxy();
            WebRequest req = null;
            // An exception leaves req as it stood: null if Create failed, otherwise the request as
            // far as it was configured.
            try
            {
                reqURL = connectParams.http + connectParams.IP + ":" + connectParams.port + "/" + connectParams.operation +
                    (connectParams.GETMethod ? "?" + connectParams.data : string.Empty); ;
                if (connectParams.http == "https://")
                {
                    ServicePointManager.ServerCertificateValidationCallback =
                        new RemoteCertificateValidationCallback(AcceptAllCertifications);
                    if(connectParams.TLS)
                    {
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls;
                    }
                    else
                    {
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                    }
                }
                 req = WebRequest.Create(reqURL);
                if (connectParams.GETMethod)
                    req.Method = "GET";
                else
                    req.Method = "POST";
                if (!connectParams.GETMethod)
                {
                    // ContentLength is taken from the UTF-8 byte count rather than the character
                    // count, so multi-byte text still matches the body. Both headers must be set
                    // before GetRequestStream opens the stream.
                    byte[] byData = UTF8Encoding.UTF8.GetBytes(connectParams.data);
                    req.ContentType = "application/x-www-form-urlencoded";
                    req.ContentLength = byData.Length;
                    reqStream = req.GetRequestStream();
                    reqStream.Write(byData, 0, byData.Length);
                    reqStream.Close();
                }
            }
            catch
            {
            }
            return req;
        }

        /// <summary>
        /// The request is sent when GetResponse is called, and the whole body is read as text. Any
        /// failure, including an HTTP error status that raises WebException, returns an empty
        /// string. The finally block closes the reader, the stream and the response in reverse
        /// order of opening.
        /// </summary>
        public string GetResponse(WebRequest request)
        {
            string responseMessage = string.Empty;
            WebResponse resp = null;
            Stream respStream = null;
            StreamReader sr = null;
            try
            {
                resp = request.GetResponse();
                respStream = resp.GetResponseStream();
                sr = new StreamReader(respStream);
                responseMessage = sr.ReadToEnd();
            }
            catch (Exception)
            {
            }
            finally
            {
                if (sr != null)
                    sr.Close();
                if (respStream != null)
                    respStream.Close();
                if (resp != null)
                    resp.Close();
            }
            return responseMessage;
        }
  
        /// <summary>
        /// Sets a ConnectionParams to a GET on "push" with data in the form
        /// cname=...&amp;content=..., and returns true in every case.
        /// </summary>
        public bool Push(string channelName, string data)
        {
            try
            {
                ConnectionParams cp = new ConnectionParams();
                cp.IP = "203.0.113.192";
                cp.port = "443";
                cp.data = "cname=" + channelName + "&content=" + data;
                cp.GETMethod = true;
                cp.http = "http://";
                cp.operation = "push";
            }
            catch (Exception) { }
            return true;
        }
    }
}
