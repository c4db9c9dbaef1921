/*
 * Each instance keeps its own HttpClient and cookie container, so a signed-in user's cookie
 * carries across its requests. Every Get, Submit and PostBack goes through Send, which stores the
 * status, final URL, body and content type and returns the same instance, so calls chain. Submit
 * and PostBack rebuild the current page's form by scraping Html with regular expressions
 * (GetFields), apply the caller's changes, and post to the current Url. A form call therefore
 * needs a prior request that loaded that form.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

namespace QuaviTix.Tests
{
    /// <summary>
    /// Drives the example site over HTTP as a browser does: reads a page's form and posts it back with
    /// __VIEWSTATE and __EVENTVALIDATION, the clicked button's name and the sign-in cookie.
    /// </summary>
    internal class WikiBrowser
    {
        private static readonly Regex inputPattern = new Regex(@"<input\b[^>]*>", RegexOptions.IgnoreCase);
        private static readonly Regex textAreaPattern = new Regex(@"<textarea\b([^>]*)>(.*?)</textarea>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex selectPattern = new Regex(@"<select\b([^>]*)>(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex optionPattern = new Regex(@"<option\b[^>]*>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Matches only double-quoted name="value" pairs. A bare attribute such as checked counts
        /// only when written as checked="checked".
        /// </summary>
        private static readonly Regex attributePattern = new Regex(@"([\w:-]+)=""([^""]*)""");
        /// <summary>
        /// Groups are the event target, the event argument and the link text; the quotes inside the
        /// href are HTML-encoded as &amp;#39;.
        /// </summary>
        private static readonly Regex postBackPattern = new Regex(@"<a\b[^>]*href=""javascript:__doPostBack\(&#39;([^&]*)&#39;,&#39;([^&]*)&#39;\)""[^>]*>([^<]*)</a>");

        private readonly HttpClient client;

        public static string SiteUrl
        {
            get { return ConfigurationManager.AppSettings["exampleSiteUrl"]; }
        }

        public HttpStatusCode Status { get; private set; }
        public string Html { get; private set; }
        public string ContentType { get; private set; }
        public Uri Url { get; private set; }

        public WikiBrowser(string user = null)
        {
            // A cookie container per instance keeps users' sign-ins apart. BaseAddress lets
            // callers pass site-relative paths.
            client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
            {
                BaseAddress = new Uri(SiteUrl),
                Timeout = TimeSpan.FromMinutes(3)
            };

            // Each test user signs in with its own name as the password.
            if (user != null)
                Get("Login.aspx").Submit("Sign in", "UserName", user, "Password", user);
        }

        /// <summary>
        /// Empties the wiki database, so that the example site's wiki does not exist.
        /// </summary>
        public static void ResetWiki()
        {
            string connectionString = ConfigurationManager.ConnectionStrings["QuaviTixWiki"].ConnectionString;
            using (var connection = new NpgsqlConnection(connectionString))
            using (var command = new NpgsqlCommand("TRUNCATE Site, Folder, Page, Revision, PageLink, PermissionSet, RolePrivileges RESTART IDENTITY", connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        public WikiBrowser Get(string path)
        {
            return Send(new HttpRequestMessage(HttpMethod.Get, path));
        }

        /// <summary>
        /// Clicks the submit button with the caption given, after setting fields given as name, value pairs
        /// (a name is the end of a field's name or the text of its label; a null value unchecks a box).
        /// </summary>
        public WikiBrowser Submit(string caption, params string[] changes)
        {
            Dictionary<string, string> fields = GetFields(changes);
            // First throws when no submit button has this caption. Only the clicked button's name
            // and caption are posted, because GetFields skips submit inputs.
            string button = Inputs().First(a => a["type"] == "submit" && a["value"] == caption)["name"];
            fields[button] = caption;
            return Post(fields);
        }

        /// <summary>
        /// Clicks the nth link button with the text given, as __doPostBack posts it.
        /// </summary>
        public WikiBrowser PostBack(string linkText, int nth = 0, params string[] changes)
        {
            // nth counts from zero, and ElementAt throws when there are fewer matching links.
            Match link = postBackPattern.Matches(Html).Cast<Match>().Where(m => m.Groups[3].Value == linkText).ElementAt(nth);
            Dictionary<string, string> fields = GetFields(changes);
            fields["__EVENTTARGET"] = link.Groups[1].Value;
            fields["__EVENTARGUMENT"] = link.Groups[2].Value;
            return Post(fields);
        }

        public bool HasButton(string caption)
        {
            return Inputs().Any(a => a["type"] == "submit" && a["value"] == caption);
        }

        /// <summary>
        /// Gets the value that the form would post for a field, or null when it posts none.
        /// </summary>
        public string Field(string name)
        {
            string value;
            // A name that cannot be resolved throws in FieldName; a resolved field with no posted
            // value returns null.
            GetFields().TryGetValue(FieldName(name), out value);
            return value;
        }

        private WikiBrowser Post(Dictionary<string, string> fields)
        {
            string body = string.Join("&", fields.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value)));
            // Posts back to the address of the last response, as a form posts to its own page.
            return Send(new HttpRequestMessage(HttpMethod.Post, Url)
            {
                Content = new StringContent(body, Encoding.UTF8, "application/x-www-form-urlencoded")
            });
        }

        private WikiBrowser Send(HttpRequestMessage request)
        {
            using (HttpResponseMessage response = client.SendAsync(request).Result)
            {
                Status = response.StatusCode;
                // HttpClientHandler follows redirects by default, so this is the address that
                // finally answered.
                Url = response.RequestMessage.RequestUri;
                Html = response.Content.ReadAsStringAsync().Result;
                ContentType = response.Content.Headers.ContentType.MediaType;
            }
            return this;
        }

        private static Dictionary<string, string> Attributes(string tag)
        {
            // Defaults let lookups of type, name and value never throw. Keys ignore case, and a
            // repeated attribute keeps its last value.
            var attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { { "type", "text" }, { "name", "" }, { "value", "" } };
            foreach (Match m in attributePattern.Matches(tag))
                attributes[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
            return attributes;
        }

        private IEnumerable<Dictionary<string, string>> Inputs()
        {
            return inputPattern.Matches(Html).Cast<Match>().Select(m => Attributes(m.Value));
        }

        private string FieldName(string name)
        {
            // A label match is exact text, and its for attribute is the id of the input whose name
            // is returned.
            Match label = Regex.Match(Html, @"<label for=""([^""]+)"">" + Regex.Escape(name) + "</label>");
            if (label.Success)
                return Inputs().First(a => a.ContainsKey("id") && a["id"] == label.Groups[1].Value)["name"];

            // Otherwise the name is matched whole or as the last '$'-separated segment of an
            // ASP.NET control name. Inputs are searched first, then textareas, then selects; First
            // throws when none match.
            return Inputs().Select(a => a["name"])
                .Concat(textAreaPattern.Matches(Html).Cast<Match>().Select(m => Attributes(m.Groups[1].Value)["name"]))
                .Concat(selectPattern.Matches(Html).Cast<Match>().Select(m => Attributes(m.Groups[1].Value)["name"]))
                .First(n => n == name || n.EndsWith("$" + name));
        }

        private Dictionary<string, string> GetFields(params string[] changes)
        {
            var fields = new Dictionary<string, string>();

            // Unnamed inputs are skipped. Submit buttons are left out so that only the clicked one
            // is posted.
            foreach (var input in Inputs().Where(a => a["name"] != ""))
            {
                switch (input["type"].ToLowerInvariant())
                {
                    case "submit":
                        break;
                    case "checkbox":
                    case "radio":
                        if (input.ContainsKey("checked"))
                            fields[input["name"]] = input.ContainsKey("value") && input["value"] != "" ? input["value"] : "on";
                        break;
                    default:
                        fields[input["name"]] = input["value"];
                        break;
                }
            }

            foreach (Match m in textAreaPattern.Matches(Html))
                fields[Attributes(m.Groups[1].Value)["name"]] = WebUtility.HtmlDecode(m.Groups[2].Value);

            foreach (Match m in selectPattern.Matches(Html))
            {
                var options = optionPattern.Matches(m.Groups[2].Value).Cast<Match>().Select(o => Attributes(o.Value)).ToList();
                // Like a browser, a select posts its selected option, or else its first option; a
                // select with no options posts nothing.
                var selected = options.FirstOrDefault(o => o.ContainsKey("selected")) ?? options.FirstOrDefault();
                if (selected != null)
                    fields[Attributes(m.Groups[1].Value)["name"]] = selected["value"];
            }

            // Changes come in name, value pairs applied after the scraped values, so they win. A
            // null value removes the field, which unchecks a box.
            for (int i = 0; i < changes.Length; i += 2)
            {
                string name = FieldName(changes[i]);
                if (changes[i + 1] == null)
                    fields.Remove(name);
                else
                    fields[name] = changes[i + 1];
            }

            return fields;
        }
    }
}
