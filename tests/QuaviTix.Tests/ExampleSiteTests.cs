/*
 * Runs end-to-end tests of the example wiki site over HTTP through WikiBrowser. Each test first
 * calls CreateSite, which truncates the wiki database and creates a fresh site through the "New
 * Wiki Site" form. The test then clicks buttons and fills fields by caption or label, and checks
 * status, title and rendered HTML. Edit, Title and AddRole wrap form steps that several tests
 * repeat. Every test empties the same database, so test parallelization is disabled for the whole
 * assembly; a test running alongside would lose its site.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuaviTix.Tests
{
    // The jobs of the example site, over HTTP, with the site served as example/start.sh serves it.
    public class ExampleSiteTests
    {
        /// <summary>
        /// The edit form's text field is found by this name or by a name ending in
        /// "$editorControl", as WikiBrowser.FieldName matches it.
        /// </summary>
        private const string EditorText = "editorControl";

        /// <summary>
        /// Returns the browser on whatever page the creation form posts back to;
        /// CreateSiteShowsItsDefaultPage expects that to be the new site's default page. The
        /// secured flag is only used when a user is signed in.
        /// </summary>
        private static WikiBrowser CreateSite(bool secured, string user = null)
        {
            WikiBrowser.ResetWiki();
            var browser = new WikiBrowser(user).Get("wiki/");
            Assert.Contains("New Wiki Site", browser.Html);
            // The anonymous form asks for a creator name in txtCreator. The signed-in form has a
            // security checkbox instead, which a null value leaves unchecked.
            if (user == null)
                return browser.Submit("Create Site", "txtCreator", "creator");
            return browser.Submit("Create Site", "Enable security on the new site", secured ? "on" : null);
        }

        /// <summary>
        /// The browser must be showing a page that has an Edit button. Passing "Cancel" as the
        /// button abandons the edit instead of saving it.
        /// </summary>
        private static WikiBrowser Edit(WikiBrowser browser, string title, string text, string button = "Save")
        {
            return browser.Submit("Edit").Submit(button, "txtPageTitle", title, EditorText, text);
        }

        /// <summary>
        /// Singleline lets the title span lines, and \s* trims the text around it. A page with no
        /// title gives "", because a failed match's group value is empty.
        /// </summary>
        private static string Title(WikiBrowser browser)
        {
            return Regex.Match(browser.Html, @"<title>\s*(.*?)\s*</title>", RegexOptions.Singleline).Groups[1].Value;
        }

        /// <summary>
        /// Opens Permissions from the default page, posts back the first "Add" link with the new
        /// role and its view privilege checked, then saves.
        /// PermissionsGiveARoleViewOnThePageOrItsFolder shows that leaving "Modify the original
        /// permissions" unchecked makes the permissions page-specific, while checking it changes
        /// the folder's permissions, which the page inherits.
        /// </summary>
        private static void AddRole(WikiBrowser admin, string role, bool modifyOriginal)
        {
            admin.Get("wiki/").Submit("Permissions")
                .PostBack("Add", 0, "txtNewRole", role, "chkNewViewPage", "on")
                .Submit("Save Changes", "Modify the original permissions", modifyOriginal ? "on" : null);
        }

        [Fact]
        public void RoutesReachTheWikiPageButNotWebResources()
        {
            var browser = CreateSite(false);

            Assert.Contains("Welcome to the Example wiki", browser.Get("wiki/").Html);
            Assert.Contains("Welcome to the Example wiki", browser.Get("wiki/Default").Html);
            Assert.Contains("<div id=\"wiki\">", browser.Get("wiki/Folder/Page").Html);
            // The WebResource.axd handler must answer this path itself, not the wiki page route.
            Assert.DoesNotContain("<div id=\"wiki\">", browser.Get("wiki/WebResource.axd").Html);
        }

        [Fact]
        public void CreateSiteShowsItsDefaultPage()
        {
            var browser = CreateSite(false);

            Assert.Equal(HttpStatusCode.OK, browser.Status);
            Assert.Equal("Example", Title(browser));
            Assert.Contains("Welcome to the Example wiki", browser.Html);
        }

        [Fact]
        public void ViewShowsContentManagedLinksButtonsAndTitle()
        {
            var browser = CreateSite(false);
            // ResetWiki restarts identities, so the default page gets id 1 and "Other" gets id 2.
            // This makes pageid="2" below a managed link to /wiki/Other.
            browser.Submit("New Page").Submit("Save", "txtPageName", "Other", "txtPageTitle", "Other page", EditorText, "<p>Other text</p>");
            Edit(browser.Get("wiki/"), "Linking page", "<p>See <a href=\"javascript:void(0);\" pageid=\"2\">the other page</a>.</p>");

            // Reloads the page so the check reads the stored, rendered text rather than the save
            // response.
            browser.Get("wiki/");
            Assert.Equal("Linking page", Title(browser));
            Assert.Contains("<p>See <a href=\"/wiki/Other\">the other page</a>.</p>", browser.Html);
            Assert.True(browser.HasButton("New Page") && browser.HasButton("Settings") && browser.HasButton("Revisions") && browser.HasButton("Edit"));
            // Permissions is offered only on a secured site, and this site was created without
            // security.
            Assert.False(browser.HasButton("Permissions"));
        }

        [Fact]
        public void MissingPageAnswersNotFound()
        {
            var browser = CreateSite(false).Get("wiki/Folder/Missing");

            Assert.Equal(HttpStatusCode.NotFound, browser.Status);
            Assert.Contains("Page Not Found", browser.Html);
        }

        [Fact]
        public void SecuredSiteAnswersNotAuthorizedWithoutViewPrivilege()
        {
            var admin = CreateSite(true, "admin");
            // "editor" signs in but holds no role on the secured site yet, so the site refuses the
            // page.
            var editor = new WikiBrowser("editor").Get("wiki/");

            Assert.Equal(HttpStatusCode.Unauthorized, editor.Status);
            Assert.Contains("Not Authorized", editor.Html);
            Assert.Equal(HttpStatusCode.OK, admin.Get("wiki/").Status);
            Assert.Contains("Welcome to the Example wiki", admin.Html);
        }

        [Fact]
        public void EditSavesTitleTextAndLinkAndCancelKeepsThem()
        {
            var browser = CreateSite(false);

            Edit(browser, "Edited", "<p>Back to <a href=\"javascript:void(0);\" pageid=\"1\">this page</a> or <a href=\"javascript:void(0);\" pageid=\"1\" target=\"_blank\">a new window</a></p>");
            Assert.Equal("Edited", Title(browser));
            Assert.Contains("<p>Back to <a href=\"/wiki/Default\">this page</a> or <a href=\"/wiki/Default\" target=\"_blank\">a new window</a></p>", browser.Html);

            Edit(browser, "Cancelled", "<p>Cancelled</p>", "Cancel");
            // The cancelled edit leaves the stored title unchanged; reloading shows that nothing
            // was saved.
            Assert.Equal("Edited", Title(browser.Get("wiki/")));
            Assert.DoesNotContain("Cancelled", browser.Html);

            // Text typed as a {[link:9]} marker is saved and shown as-is. No page 9 exists, and
            // the save still answers OK.
            Edit(browser, "Marker", "<p>Typed {[link:9]}</p>");
            Assert.Equal(HttpStatusCode.OK, browser.Status);
            Assert.Contains("<p>Typed {[link:9]}</p>", browser.Html);
        }

        [Fact]
        public void NewPageIsSavedAndShownAtItsUrl()
        {
            var browser = CreateSite(false).Submit("New Page")
                .Submit("Save", "txtPageName", "Fresh", "txtPageTitle", "A fresh page", EditorText, "<p>Fresh text</p>");

            Assert.Equal("/wiki/Fresh", browser.Url.AbsolutePath);
            Assert.Equal("A fresh page", Title(browser));
            Assert.Contains("<p>Fresh text</p>", browser.Html);
        }

        [Fact]
        public void PermissionsGiveARoleViewOnThePageOrItsFolder()
        {
            var admin = CreateSite(true, "admin");
            var editor = new WikiBrowser("editor");

            AddRole(admin, "Editors", false);
            Assert.Equal(HttpStatusCode.OK, editor.Get("wiki/").Status);
            Assert.Contains("These permissions are specific to this page", admin.Submit("Permissions").Html);

            admin.Submit("Remove Page-Specific Permissions");
            Assert.Equal(HttpStatusCode.Unauthorized, editor.Get("wiki/").Status);

            AddRole(admin, "Editors", true);
            Assert.Equal(HttpStatusCode.OK, editor.Get("wiki/").Status);
            Assert.Contains("These permissions are inherited from a folder", admin.Submit("Permissions").Html);
        }

        [Fact]
        public void SettingsTurnOnPublishingAndRetention()
        {
            var admin = CreateSite(true, "admin");

            // "two" is not a number, so this save is refused. The response is still OK, and the
            // unit reads Forever, not the Versions that was posted.
            admin.Submit("Settings").Submit("Save", "ddlUnit", "Versions", "txtMeasure", "two");
            Assert.Equal(HttpStatusCode.OK, admin.Status);
            Assert.Equal("Forever", admin.Field("ddlUnit"));

            // The browser is still on the settings form, so Save posts again; reopening Settings
            // then reads the stored values.
            admin.Submit("Save", "chkPublishable", "on", "ddlUnit", "Versions", "txtMeasure", "2");
            admin.Submit("Settings");
            Assert.Equal("on", admin.Field("chkPublishable"));
            Assert.Equal("Versions", admin.Field("ddlUnit"));
            Assert.Equal("2", admin.Field("txtMeasure"));

            // Cancel leaves Settings for a page with an Edit button. With publishing on, the edit
            // becomes a pending revision that waits for Publish.
            Edit(admin.Submit("Cancel"), "Draft", "<p>Draft text</p>");
            Assert.Contains("pending revision", admin.Html);
            Assert.True(admin.HasButton("Publish"));
        }

        [Fact]
        public void RevisionsListViewAndRestore()
        {
            var browser = CreateSite(false);
            Edit(browser, "Second", "<p>Second text</p>");
            Edit(browser, "Third", "<p>Third text</p>");

            browser.Submit("Revisions");
            // Three single-digit rows: the created page plus two edits, exactly one of them marked
            // Current.
            Assert.Equal(3, Regex.Matches(browser.Html, @"<td>\d</td>").Count);
            Assert.Single(Regex.Matches(browser.Html, "<td>Current</td>").Cast<Match>());

            // The second View link (index 1) is expected to show the "Second" revision.
            browser.PostBack("View", 1);
            Assert.Contains("<p>Second text</p>", browser.Html);

            browser.Submit("Restore");
            Assert.Contains("<p>Second text</p>", browser.Get("wiki/").Html);
        }

        [Fact]
        public void PendingRevisionIsShownToItsAuthorUntilPublishedOrDeleted()
        {
            var admin = CreateSite(true, "admin");
            var editor = new WikiBrowser("editor");
            // Passing true changes the folder's permissions, so the editor can view the default
            // page through them.
            AddRole(admin, "Editors", true);
            admin.Submit("Settings").Submit("Save", "chkPublishable", "on");

            Edit(admin, "Pending", "<p>Pending text</p>");
            Assert.Contains("<p>Pending text</p>", admin.Get("wiki/").Html);
            // Until publishing, other users still see the published text, while the author sees
            // their own pending revision.
            Assert.Contains("Welcome to the Example wiki", editor.Get("wiki/").Html);

            admin.Submit("Publish");
            Assert.Contains("<p>Pending text</p>", editor.Get("wiki/").Html);

            // Delete discards the new pending revision, so the author sees the published "Pending
            // text" again.
            Edit(admin, "Dropped", "<p>Dropped text</p>").Submit("Delete");
            Assert.Contains("<p>Pending text</p>", admin.Get("wiki/").Html);
            Assert.DoesNotContain("Dropped", editor.Get("wiki/").Html);
        }

        private static string ResourceUrl(string text)
        {
            // Stops at a quote, apostrophe, parenthesis or whitespace, so the same pattern finds
            // the URL in an HTML attribute or in a CSS url(...). Decoding turns &amp; back into &.
            // With no match the result is "".
            return WebUtility.HtmlDecode(Regex.Match(text, @"/WebResource\.axd\?[^""')\s]+").Value);
        }

        [Fact]
        public void EditPageIncludesTheEditorFilesFromTheAssembly()
        {
            var browser = CreateSite(false).Submit("Edit");
            string head = Regex.Match(browser.Html, "<head>.*?</head>", RegexOptions.Singleline).Value;
            // One pattern with both alternatives keeps document order: files[0] is the stylesheet
            // and files[1] is the script.
            List<string> files = Regex.Matches(head, @"<link href=""[^""]+""|<script type=""text/javascript"" src=""[^""]+""")
                .Cast<Match>().Select(m => ResourceUrl(m.Value)).ToList();
            Assert.Equal(2, files.Count);

            string css = browser.Get(files[0]).Html;
            Assert.Contains(".cke_button__managedlink_icon", css);
            // The stylesheet's own resource reference must be the button icon, served as
            // image/png.
            Assert.Equal("image/png", browser.Get(ResourceUrl(css)).ContentType);

            string urls = browser.Get(files[1]).Html;
            Assert.Contains("window.CKEDITOR_GETURL", urls);
            // The first resource referenced inside the URL script must be the managedlink plugin.
            Assert.Contains("CKEDITOR.plugins.add('managedlink'", browser.Get(ResourceUrl(urls)).Html);
        }
    }
}
