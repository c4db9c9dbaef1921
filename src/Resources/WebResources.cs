using System.Web.UI;

// the edit view's client files, embedded in the assembly and served through WebResource.axd
[assembly: WebResource("QuaviTix.Resources.ManagedLink.css", "text/css", PerformSubstitution = true)]
[assembly: WebResource("QuaviTix.Resources.ManagedLink.png", "image/png")]
[assembly: WebResource("QuaviTix.Resources.ckeditor_urls.js", "text/javascript", PerformSubstitution = true)]
[assembly: WebResource("QuaviTix.Resources.managedlink.js", "text/javascript")]
