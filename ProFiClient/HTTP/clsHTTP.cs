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

        public string ErrorMessage
        {
            get
            {
                string aReturn = m_sErrorMessage;
                m_sErrorMessage = "";
                return aReturn;
            }
        }

        public bool Execute(string sURL, string sParams, ref string sBuffer, Encoding oEncoding, string sUserAgent)
        {
            bool aReturn;
            aReturn = GetWeb(sURL, sParams, new CookieContainer(), ref sBuffer, oEncoding, sUserAgent);
            return aReturn;
        }

        private bool GetWeb(string sURL, string sURLParams, CookieContainer oCookies, ref string aOutputBuffer,
            Encoding oEncoding, string sUserAgent)
        {
            bool aReturn = false;
            StreamWriter aWriter = null;
            HttpWebRequest aURLConnection = null;
            NetworkCredential aNetCredentials = null;
            WebResponse aURLResponse = null;
            StreamReader aBufferedReader = null;
            Stream aStream = null;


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
                        byte[] aData = new byte[0];
                        aData = oWebClient.DownloadData(sURL);
                        aOutputBuffer = oEncoding.GetString(aData);
                    }
                }
                else
                {
                    aWriter = null;
                    aURLConnection = (HttpWebRequest)HttpWebRequest.Create(sURL);
                    aURLConnection.ContentType = "application/x-www-form-urlencoded";
                    aURLConnection.ContentLength = Encoding.UTF8.GetByteCount(sURLParams);
                    aURLConnection.CookieContainer = oCookies;
                    if (sUserAgent != null && sUserAgent != "")
                        aURLConnection.UserAgent = sUserAgent;
                    aURLConnection.Method = "POST";
                    aNetCredentials = new NetworkCredential("", "");
                    aURLConnection.Credentials = aNetCredentials;
                    aWriter = new StreamWriter(aURLConnection.GetRequestStream());
                    aWriter.Write(sURLParams);
                    aWriter.Close();
                    aWriter = null;
                    aURLResponse = aURLConnection.GetResponse();
                    aStream = aURLResponse.GetResponseStream();
                    aBufferedReader = null;
                    aBufferedReader = new StreamReader(aStream, oEncoding, true);
                    aOutputBuffer = aBufferedReader.ReadToEnd();
                    aBufferedReader.Close();
                }
                aReturn = true;
            }
            catch (Exception e)
            {
                m_sErrorMessage = e.Message;
            }
            finally
            {
                if(aWriter!=null)
                {
                    aWriter.Close();
                    aWriter = null;
                }

                if (aBufferedReader != null)
                {
                    aBufferedReader.Close();
                    aBufferedReader = null;               
                }

                if (aStream != null)
                {
                    aStream.Close();
                    aStream = null;
                }

                if (aURLResponse != null)
                {
                    aURLResponse.Close();
                    aURLResponse = null;
                }
                aURLConnection = null;              
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            if (clsHTTPOnResponseRead != null)
                clsHTTPOnResponseRead();

            return aReturn;
        }
    }
}
