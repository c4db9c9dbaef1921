// Stand-in for the CKEditor.NET control (CKEditor.NET.CKEditorControl), with only the members that
// QuaviTix's EditView uses. It renders a textarea holding Text, loads ckeditor.js from BasePath, turns the
// textarea into CKEditor with the config and height given, and takes the posted text back as Text.
// The editor itself is the npm package ckeditor4, installed by the example site's start command.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CKEditor.NET
{
    public class CKEditorConfig
    {
        public string extraPlugins;
        public object toolbar;
    }

    public class CKEditorControl : Control, IPostBackDataHandler
    {
        public CKEditorControl()
        {
            config = new CKEditorConfig();
        }

        public CKEditorConfig config { get; private set; }

        public string BasePath { get; set; }

        public Unit Height { get; set; }

        public string Text
        {
            get { return (string)ViewState["Text"] ?? string.Empty; }
            set { ViewState["Text"] = value; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            string basePath = ResolveUrl(BasePath ?? string.Empty);
            if (basePath.Length > 0 && !basePath.EndsWith("/"))
                basePath += "/";

            var settings = new Dictionary<string, object>
            {
                { "extraPlugins", config.extraPlugins },
                { "toolbar", config.toolbar },
                { "height", (int)Height.Value }
            };

            writer.Write("<textarea name=\"{0}\" id=\"{1}\" rows=\"10\" cols=\"80\">{2}</textarea>",
                UniqueID, ClientID, HttpUtility.HtmlEncode(Text));
            writer.Write("<script type=\"text/javascript\" src=\"{0}ckeditor.js\"></script>", basePath);
            writer.Write("<script type=\"text/javascript\">CKEDITOR.replace('{0}', {1});</script>",
                ClientID, new JavaScriptSerializer().Serialize(settings));
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted == null || posted == Text)
                return false;

            Text = posted;
            return true;
        }

        public void RaisePostDataChangedEvent()
        {
        }
    }
}
