// Stand-in for the web sites that ProFi searches (the sites Alfa and Beta of the seed data) and for the
// update server of clsUpdater, on 127.0.0.1 (port 18080, or the first argument).
// Alfa answers GET /alfa/search?q=&region=&fulltime= (and /alfa/archiv, its site action) with a table of
// offers; Beta answers POST /beta/search (kw=&kraj=&uvazek=) with blocks of offers. The rows are computed
// from the request over offers.tsv: every word of the keyword in the offer's text, the region by the
// catalog id (Alfa) or by the site's own code (Beta), full-time offers only when the check box is "_Checked".
// GET /update/... serves the files of the folder update/ beside the program; GET / links the two sites
// (the home page of the client's browser).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

namespace SearchSite
{
    class Offer
    {
        public string Site, Id, Name, Company, Region, Date, Salary, Detail, Requirements, Bonus;
        public bool FullTime, Archived;
    }

    static class Program
    {
        static readonly List<Offer> s_aOffers = new List<Offer>();
        // a region by its catalog id and by its code: the region's name
        static readonly Dictionary<string, string> s_oRegions = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        static string s_sDir;

        static void Main(string[] args)
        {
            s_sDir = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string[] a in File.ReadAllLines(Path.Combine(s_sDir, "offers.tsv"))
                                       .Where(l => l != "" && !l.StartsWith("#")).Select(l => l.Split('\t')))
            {
                if (a[0] == "region")
                    s_oRegions[a[1]] = s_oRegions[a[2]] = a[3];
                else
                    s_aOffers.Add(new Offer { Site = a[0], Id = a[1], Name = a[2], Company = a[3], Region = a[4], FullTime = a[5] == "1",
                        Archived = a[6] == "1", Date = a[7], Salary = a[8], Detail = a[9], Requirements = a[10], Bonus = a[11] });
            }

            HttpListener oListener = new HttpListener();
            oListener.Prefixes.Add("http://127.0.0.1:" + (args.Length > 0 ? args[0] : "18080") + "/");
            oListener.Start();
            Console.WriteLine("SearchSite: listening on " + oListener.Prefixes.First());
            while (true)
            {
                HttpListenerContext oContext = oListener.GetContext();
                try
                {
                    Answer(oContext);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    oContext.Response.StatusCode = 500;
                }
                oContext.Response.Close();
            }
        }

        static void Answer(HttpListenerContext oContext)
        {
            string sPath = oContext.Request.Url.AbsolutePath;
            NameValueCollection p = HttpUtility.ParseQueryString(oContext.Request.Url.Query, Encoding.UTF8);
            if (oContext.Request.HasEntityBody)
                p.Add(HttpUtility.ParseQueryString(new StreamReader(oContext.Request.InputStream, Encoding.UTF8).ReadToEnd(), Encoding.UTF8));
            Console.WriteLine("{0} {1} {2}", oContext.Request.HttpMethod, sPath, string.Join("&", p.AllKeys.Select(k => k + "=" + p[k])));

            if (sPath == "/")
                Send(oContext, "text/html; charset=utf-8", Encoding.UTF8.GetBytes("<html><body><h1>Weby</h1>" +
                    "<a href=\"/alfa/search\">Alfa</a> <a href=\"/beta/search\">Beta</a></body></html>"));
            else if (sPath == "/alfa/search" || sPath == "/alfa/archiv")
                Send(oContext, "text/html; charset=utf-8", Encoding.UTF8.GetBytes(AlfaPage(Find("alfa", p["q"], p["region"], p["fulltime"], sPath == "/alfa/archiv"))));
            else if (sPath == "/beta/search")
                Send(oContext, "text/html; charset=utf-8", Encoding.UTF8.GetBytes(BetaPage(Find("beta", p["kw"], p["kraj"], p["uvazek"], false))));
            else if (sPath.StartsWith("/update/") && !sPath.Contains("..") && File.Exists(Path.Combine(s_sDir, sPath.Substring(1))))
                Send(oContext, "application/octet-stream", File.ReadAllBytes(Path.Combine(s_sDir, sPath.Substring(1))));
            else
                oContext.Response.StatusCode = 404;
        }

        static void Send(HttpListenerContext oContext, string sType, byte[] aBody)
        {
            oContext.Response.ContentType = sType;
            oContext.Response.OutputStream.Write(aBody, 0, aBody.Length);
        }

        static IEnumerable<Offer> Find(string sSite, string sKeyword, string sRegion, string sFullTime, bool bArchived)
        {
            string[] aWords = (sKeyword ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string sName;
            if (sRegion != null && s_oRegions.TryGetValue(sRegion, out sName))
                sRegion = sName;
            return s_aOffers.Where(o => o.Site == sSite && o.Archived == bArchived
                && aWords.All(w => (o.Name + " " + o.Detail + " " + o.Requirements).IndexOf(w, StringComparison.CurrentCultureIgnoreCase) >= 0)
                && (string.IsNullOrEmpty(sRegion) || o.Region == sRegion)
                && (sFullTime != "_Checked" || o.FullTime));
        }

        static string H(string s) { return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;"); }

        static string AlfaPage(IEnumerable<Offer> aOffers)
        {
            StringBuilder sb = new StringBuilder("<html><head><title>Alfa - nabídky práce</title></head><body><h1>Nabídky</h1><table id=\"vysledky\">");
            foreach (Offer o in aOffers)
                sb.AppendFormat("<tr class=\"nabidka\"><td class=\"pozice\"><a href=\"http://127.0.0.1:18080/alfa/nabidka/{0}\">{1}</a></td>" +
                    "<td class=\"firma\">{2}</td><td class=\"misto\">{3}</td><td class=\"datum\">{4}</td><td class=\"plat\">{5}</td>" +
                    "<td class=\"popis\">{6}</td><td class=\"pozadavky\">{7}</td><td class=\"bonus\">{8}</td></tr>\n",
                    o.Id, H(o.Name), H(o.Company), H(o.Region), H(o.Date), H(o.Salary), H(o.Detail), H(o.Requirements), H(o.Bonus));
            return sb.Append("</table></body></html>").ToString();
        }

        static string BetaPage(IEnumerable<Offer> aOffers)
        {
            // a new session id in every link, as sites do; the Beta action's Removing strips it
            string sSession = Guid.NewGuid().ToString("N").Substring(0, 8);
            StringBuilder sb = new StringBuilder("<html><head><title>Beta</title></head><body><div id=\"seznam\">");
            foreach (Offer o in aOffers)
                sb.AppendFormat("<div class=\"inzerat\"><h2><a href=\"http://127.0.0.1:18080/beta/inzerat?id={0}&amp;sid={9}&amp;zdroj=seznam\">{1}</a></h2>" +
                    "<p class=\"zamestnavatel\">{2}</p><p class=\"lokalita\">{3}</p><p class=\"vlozeno\">{4}</p><p class=\"mzda\">{5}</p>" +
                    "<p class=\"text\">{6}</p><p class=\"pozadujeme\">{7}</p><p class=\"nabizime\">{8}</p></div>\n",
                    o.Id, H(o.Name), H(o.Company), H(o.Region), H(o.Date), H(o.Salary), H(o.Detail), H(o.Requirements), H(o.Bonus), sSession);
            return sb.Append("</div></body></html>").ToString();
        }
    }
}
