/*
 * Shared settings and event hub passed to the wiki views. It carries the editor path and the
 * templates, and relays status, resource, title and redirect requests to their subscribers. Each
 * raiser checks for subscribers first, so raising an event with none attached does nothing.
 */
using System;
using System.Web.UI;

namespace QuaviTix.Wiki
{
    internal class WikiControlSettings
    {
        public string CKEditorBasePath { get; set; }
        public ITemplate LayoutTemplate { get; set; }
        public ITemplate EditLayoutTemplate { get; set; }
        public ITemplate PageNotFoundTemplate { get; set; }
        public ITemplate PageNotAuthorizedTemplate { get; set; }
        public ITemplate ButtonTemplate { get; set; }

        public event EventHandler<WikiPageStatusEventArgs> StatusChange;
        public void OnStatusChange(object sender, WikiPageStatusEventArgs e)
        {
            if (StatusChange != null)
            {
                StatusChange(sender, e);
            }
        }

        public event EventHandler<IncludeResourceEventArgs> IncludeResource;
        public void OnIncludeResource(object sender, IncludeResourceEventArgs e)
        {
            if (IncludeResource != null)
            {
                IncludeResource(sender, e);
            }
        }

        public event EventHandler<TitleSetEventArgs> TitleSet;
        public void OnTitleSet(object sender, TitleSetEventArgs e)
        {
            if (TitleSet != null)
            {
                TitleSet(sender, e);
            }
        }

        public event EventHandler<RedirectEventArgs> Redirect;
        /// <summary>
        /// Unlike the other raisers, this one builds its own event data from the URL and passes
        /// null as the sender.
        /// </summary>
        public void RequestRedirect(string url)
        {
            if (Redirect != null)
            {
                Redirect(null, new RedirectEventArgs(url));
            }
        }
    }
}
