using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace CIT216_Final_Project.Tests
{
    // Starts the site the way the README does, and keeps the MainPage that the teacher has open
    public class Site : IDisposable
    {
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../"));
        public readonly HttpClient Client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = new Uri("http://localhost:8080/"), Timeout = TimeSpan.FromMinutes(2) };
        public string Main;
        Process server = Process.Start("bash", Root + "start-site.sh");

        public Site()
        {
            for (int i = 0; Main == null; i++)
            {
                Thread.Sleep(1000);
                try
                {
                    HttpResponseMessage response = Client.GetAsync("MainPage.aspx").Result;
                    if (response.StatusCode == HttpStatusCode.OK)
                        Main = response.Content.ReadAsStringAsync().Result;
                }
                catch (AggregateException) when (i < 60) { }
            }
        }

        public void Dispose()
        {
            Process.Start("kill", server.Id.ToString()).WaitForExit();
            server.WaitForExit();
        }

        public static string Find(string html, string pattern)
        {
            return WebUtility.HtmlDecode(Regex.Match(html, pattern).Groups[1].Value);
        }

        // Posts the form of the page at url, as a browser does: to its action, with its hidden fields
        public HttpResponseMessage Post(string url, string html, params string[] fields)
        {
            Dictionary<string, string> form = Regex.Matches(html, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
                .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            for (int i = 0; i < fields.Length; i += 2)
                form[fields[i]] = fields[i + 1];
            Uri action = new Uri(new Uri(Client.BaseAddress, url), Find(html, "<form [^>]*action=\"([^\"]*)\""));
            return Client.PostAsync(action, new FormUrlEncodedContent(form)).Result;
        }

        public string PostMain(params string[] fields)
        {
            HttpResponseMessage response = Post("MainPage.aspx", Main, fields);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return Main = response.Content.ReadAsStringAsync().Result;
        }
    }

    public class SiteTests : IClassFixture<Site>
    {
        Site site;

        public SiteTests(Site site)
        {
            this.site = site;
        }

        [Fact]
        public void MainPageShowsKeywordLinkAndQRImage()
        {
            string keyword = Site.Find(site.Main, "<span id=\"Label1\">(\\d+)</span>");
            Assert.EndsWith("/Registration.aspx/" + keyword, Site.Find(site.Main, "<a id=\"Hyperlink\" href=\"([^\"]*)\""));
            HttpResponseMessage image = site.Client.GetAsync(Site.Find(site.Main, "<img id=\"QRcodeImage\" src=\"([^\"]*)\"")).Result;
            Assert.Equal(HttpStatusCode.OK, image.StatusCode);
            Assert.Equal("image/jpeg", image.Content.Headers.ContentType.MediaType);
        }
    }
}
