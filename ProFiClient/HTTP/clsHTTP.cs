/*
 * Fetches a URL over HTTP and returns the body as text, reporting success as a bool and keeping
 * the last exception message for a single read through ErrorMessage. Execute gives every call a
 * fresh cookie container, so no cookies carry over between calls. GetWeb picks its path from the
 * user-agent string: a plain WebClient download when it starts with "WebClient*", otherwise a
 * form-encoded POST through HttpWebRequest. The two events fire before the request and after the
 * attempt, whether it succeeded or failed.
 */
using System;
using System.Text;
using System.Net;
using System.IO;

namespace calvoDor.ProFi.HTTP
{
    public delegate void clsHTTPRequestSentEventHandler();
    public delegate void clsHTTPResponseReadEventHandler();

    public class clsHTTP
    {
        public event clsHTTPRequestSentEventHandler clsHTTPOnRequestSent = null;
        public event clsHTTPResponseReadEventHandler clsHTTPOnResponseRead = null;

        private string m_sErrorMessage = "";

        public clsHTTP()
        {
        }

        /// <summary>
        /// Reading clears the stored message, so a second read returns "" until another call fails.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                string sReturn = m_sErrorMessage;
                m_sErrorMessage = "";
                return sReturn;
            }
        }

        /// <summary>
        /// Returns false when any step throws; sBuffer keeps the value passed in unless a body was
        /// read.
        /// </summary>
        public bool Execute(string sURL, string sParams, ref string sBuffer, Encoding oEncoding, string sUserAgent)
        {
            return GetWeb(sURL, sParams, new CookieContainer(), ref sBuffer, oEncoding, sUserAgent);
        }

        private bool GetWeb(string sURL, string sURLParams, CookieContainer oCookies, ref string sOutputBuffer,
            Encoding oEncoding, string sUserAgent)
        {
            bool bReturn = false;
            StreamWriter oWriter = null;
            HttpWebRequest oURLConnection = null;
            NetworkCredential oNetCredentials = null;
            WebResponse oURLResponse = null;
            StreamReader oBufferedReader = null;
            Stream oStream = null;


            // Example: "WebClient*Mozilla/5.0" selects the WebClient path and sends "Mozilla/5.0"
            // as the agent; any text after a second '*' is dropped.
            bool bWebClient = (sUserAgent != null && sUserAgent.StartsWith("WebClient*"));
            string sRealUserAgent = sUserAgent;
            if (bWebClient)
            {
                string[] aArr = sUserAgent.Split('*');
                sRealUserAgent = aArr[1];
            }

            if (clsHTTPOnRequestSent != null)
                clsHTTPOnRequestSent();

            try
            {
                if (bWebClient)
                {
                    using (System.Net.WebClient oWebClient = new System.Net.WebClient())
                    {
                        oWebClient.Encoding = oEncoding;
                        oWebClient.Headers.Add("user-agent", sRealUserAgent);
                        byte[] aData = oWebClient.DownloadData(sURL);
                        sOutputBuffer = oEncoding.GetString(aData);
                    }
                }
                else
                {
                    oURLConnection = (HttpWebRequest)HttpWebRequest.Create(sURL);
                    oURLConnection.ContentType = "application/x-www-form-urlencoded";
                    // The length counts the UTF-8 bytes of sURLParams, and StreamWriter writes
                    // UTF-8 by default, so the two agree; a null sURLParams throws here and the
                    // call fails.
                    oURLConnection.ContentLength = Encoding.UTF8.GetByteCount(sURLParams);
                    oURLConnection.CookieContainer = oCookies;
                    // On this path the whole string is sent unchanged as the agent.
                    if (sUserAgent != null && sUserAgent != "")
                        oURLConnection.UserAgent = sUserAgent;
                    oURLConnection.Method = "POST";
                    oNetCredentials = new NetworkCredential("", "");
                    oURLConnection.Credentials = oNetCredentials;
                    oWriter = new StreamWriter(oURLConnection.GetRequestStream());
                    oWriter.Write(sURLParams);
                    // Closing the writer ends the request body before GetResponse, and nulling it
                    // keeps the finally block from closing it again.
                    oWriter.Close();
                    oWriter = null;
                    oURLResponse = oURLConnection.GetResponse();
                    oStream = oURLResponse.GetResponseStream();
                    // The true flag lets a byte-order mark in the body override oEncoding.
                    oBufferedReader = new StreamReader(oStream, oEncoding, true);
                    sOutputBuffer = oBufferedReader.ReadToEnd();
                    oBufferedReader.Close();
                }
                bReturn = true;
            }
            catch (Exception e)
            {
                // Every exception, such as a bad URL, a network failure or an HTTP error status,
                // ends up only as this message and a false result.
                m_sErrorMessage = e.Message;
            }
            finally
            {
                // Cleanup runs on both paths; anything already closed and set to null in the try
                // is skipped.
                if(oWriter!=null)
                {
                    oWriter.Close();
                    oWriter = null;
                }

                if (oBufferedReader != null)
                {
                    oBufferedReader.Close();
                    oBufferedReader = null;               
                }

                if (oStream != null)
                {
                    oStream.Close();
                    oStream = null;
                }

                if (oURLResponse != null)
                {
                    oURLResponse.Close();
                    oURLResponse = null;
                }
                oURLConnection = null;              
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            if (clsHTTPOnResponseRead != null)
                clsHTTPOnResponseRead();

            return bReturn;
        }
    }
}
