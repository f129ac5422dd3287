/*
 * Tests a running copy of the site over HTTP through one shared Site fixture. Site starts the
 * server script, polls MainPage.aspx once a second until it answers 200 OK, keeps that HTML in
 * Main and kills the process on Dispose. Every test uses the same server, registration list and
 * Main page. PostMain replaces Main after each postback, so Keyword and Image always read the
 * latest page. Register loads the registration page for the current keyword and posts its form
 * through Post, which carries the page's hidden fields along.
 */
using System.Diagnostics;
using System.IO.Compression;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace CIT216_Final_Project.Tests
{
    // Starts the site the way the README does, and keeps the MainPage that the teacher has open
    public class Site : IDisposable
    {
        /// <summary>
        /// Four levels up from the test output folder, ending in a separator so that plain string
        /// concatenation with "start-site.sh" forms a valid path.
        /// </summary>
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../"));
        /// <summary>
        /// Redirects are not followed, so tests can assert on a 302 Found status and its Location
        /// header.
        /// </summary>
        public readonly HttpClient Client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = new Uri("http://localhost:8080/") };
        public string Main;
        /// <summary>
        /// Field initializers run before the constructor body, so the server is already starting
        /// when polling begins.
        /// </summary>
        Process server = Process.Start("bash", Root + "start-site.sh");

        public Site()
        {
            // A phone's browser, to which Mono sends client script
            Client.DefaultRequestHeaders.Add("User-Agent", "Mozilla/5.0 (Linux; Android 14) AppleWebKit/537.36 Chrome/120.0 Mobile Safari/537.36");
            // Stops at the first 200 response; after 60 failed tries Main stays null.
            for (int i = 0; Main == null && i < 60; i++)
            {
                Thread.Sleep(1000);
                // While the server is still starting, a refused connection surfaces from .Result
                // as an AggregateException and the loop just retries.
                try
                {
                    HttpResponseMessage response = Client.GetAsync("MainPage.aspx").Result;
                    if (response.StatusCode == HttpStatusCode.OK)
                        Main = response.Content.ReadAsStringAsync().Result;
                }
                catch (AggregateException) { }
            }
        }

        public void Dispose()
        {
            // Kills the bash process by id, then waits for the server process itself to exit.
            Process.Start("kill", server.Id.ToString()).WaitForExit();
            server.WaitForExit();
        }

        public static string Find(string html, string pattern)
        {
            // Returns capture group 1 of the first match, HTML-decoded, so "Tom &amp; Jerry"
            // becomes "Tom & Jerry". With no match the result is an empty string.
            return WebUtility.HtmlDecode(Regex.Match(html, pattern).Groups[1].Value);
        }

        // Posts the form of the page at url, as a browser does: to its action, with its hidden fields
        public HttpResponseMessage Post(string url, string html, params string[] fields)
        {
            // Matches only inputs whose attributes appear in exactly the order type, name, id,
            // value.
            Dictionary<string, string> form = Regex.Matches(html, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
                .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            // fields holds name/value pairs and needs an even count. A pair such as
            // "__EVENTTARGET", "Timer2" overwrites the hidden field of the same name.
            for (int i = 0; i < fields.Length; i += 2)
                form[fields[i]] = fields[i + 1];
            // Resolves the form action against the page URL. For example, "./123" on
            // Registration.aspx/123 resolves back to Registration.aspx/123.
            Uri action = new Uri(new Uri(Client.BaseAddress, url), Find(html, "<form [^>]*action=\"([^\"]*)\""));
            return Client.PostAsync(action, new FormUrlEncodedContent(form)).Result;
        }

        public string PostMain(params string[] fields)
        {
            HttpResponseMessage response = Post("MainPage.aspx", Main, fields);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // Keeps the new page so the next postback sends its current hidden state.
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

        string Keyword()
        {
            return Site.Find(site.Main, "<span id=\"Label1\">(\\d+)</span>");
        }

        string Image()
        {
            return Site.Find(site.Main, "<img id=\"QRcodeImage\" src=\"([^\"]*)\"");
        }

        // Opens the registration link of the current keyword and posts its form
        HttpResponseMessage Register(string id, string name)
        {
            // The keyword is the digits in Label1, used as a path segment.
            string url = "Registration.aspx/" + Keyword();
            string html = site.Client.GetStringAsync(url).Result;
            Assert.Contains("TextBox1", html);
            return site.Post(url, html, "TextBox1", id, "TextBox2", name, "Button1", "Register");
        }

        [Fact]
        public void MainPageShowsKeywordLinkAndQRImage()
        {
            Assert.Equal(site.Client.BaseAddress + "Registration.aspx/" + Keyword(), Site.Find(site.Main, "<a id=\"Hyperlink\" href=\"([^\"]*)\""));
            HttpResponseMessage image = site.Client.GetAsync(Image()).Result;
            Assert.Equal(HttpStatusCode.OK, image.StatusCode);
            Assert.Equal("image/jpeg", image.Content.Headers.ContentType.MediaType);
        }

        [Fact]
        public void RegisteredStudentIsListed()
        {
            HttpResponseMessage response = Register("123456789", "Alice");
            // A successful registration answers 302 Found with Location set to Result.aspx.
            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            Assert.Equal(site.Client.BaseAddress + "Result.aspx", response.Headers.Location.ToString());
            Assert.Equal(HttpStatusCode.OK, site.Client.GetAsync(response.Headers.Location).Result.StatusCode);
            // This name checks that the table HTML-encodes & and <.
            Register("555555555", "Tom & Jerry <3");
            // Posting Timer2 as the event target acts like that timer's tick and returns the page
            // with the current table.
            string table = site.PostMain("__EVENTTARGET", "Timer2");
            Assert.Matches("<td>123456789</td><td>Alice</td><td>[^<]+</td>", table);
            Assert.Contains("<td>555555555</td><td>Tom &amp; Jerry &lt;3</td>", table);
        }

        [Fact]
        public void InvalidRegistrationsAreRefused()
        {
            string old = site.Client.GetStringAsync("Registration.aspx/old").Result;
            Assert.Contains("no longer valid", old);
            Assert.DoesNotContain("TextBox1", old);
            Assert.Contains("Student ID must be 9 numbers, not:8", Register("12345678", "Bob").Content.ReadAsStringAsync().Result);
            Assert.Equal(HttpStatusCode.OK, Register("222222222", "").StatusCode);
            string table = site.PostMain("__EVENTTARGET", "Timer2");
            Assert.DoesNotContain("<td>12345678</td>", table);
            Assert.DoesNotContain("222222222", table);
        }

        [Fact]
        public void Timer1RenewsTheQRCode()
        {
            string keyword = Keyword(), image = Image();
            // Has no retry limit; it keeps posting Timer1 until the keyword differs.
            while (Keyword() == keyword)
                site.PostMain("__EVENTTARGET", "Timer1");
            Assert.Equal(HttpStatusCode.OK, site.Client.GetAsync(Image()).Result.StatusCode);
            // The previous image must now answer 404.
            Assert.Equal(HttpStatusCode.NotFound, site.Client.GetAsync(image).Result.StatusCode);
            Assert.Contains("no longer valid", site.Client.GetStringAsync("Registration.aspx/" + keyword).Result);
        }

        [Fact]
        public void SaveNameWritesTheWorkbook()
        {
            // Clears the list first, so the workbook can hold only the header and Carol.
            site.PostMain("ClearNames", "Clear names");
            Register("333333333", "Carol");
            site.PostMain("SaveName", "Save names");
            using (ZipArchive workbook = ZipFile.OpenRead(Site.Root + "src/CIT216_Final_Project/CIT216_Final_Project/mytest.xlsx"))
            {
                string[] rows = XDocument.Load(workbook.GetEntry("xl/worksheets/sheet1.xml").Open()).Descendants().Where(e => e.Name.LocalName == "row").Select(e => e.Value).ToArray();
                Assert.Equal(2, rows.Length);
                Assert.Equal("Student IDStudent NameTime", rows[0]);
                Assert.StartsWith("333333333Carol", rows[1]);
            }
        }

        [Fact]
        public void ClearNamesEmptiesTheList()
        {
            Register("444444444", "Dave");
            site.PostMain("ClearNames", "Clear names");
            // A single <tr> means only the header row is left.
            Assert.Single(Regex.Matches(site.PostMain("__EVENTTARGET", "Timer2"), "<tr>"));
        }
    }
}
