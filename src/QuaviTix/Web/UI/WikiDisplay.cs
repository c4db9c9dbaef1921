/*
 * Web control that renders a wiki page by handing its own Controls collection to a WikiController.
 * The controller is built in CreateChildControls from the route path data, the current user, the
 * postback flag and the stored page state. Templates and the editor path set in markup are held on
 * a shared WikiControlSettings object. The control turns that object's events into page-level
 * effects: response status codes, header script and stylesheet includes, redirects, and a
 * re-raised TitleSet event. Page state survives postbacks through control state. wikiController is
 * only assigned in CreateChildControls, so that method must have run before OnPreRender uses it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Web.Routing;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using QuaviTix.Common;
using QuaviTix.Common.Exceptions;
using QuaviTix.Data;
using QuaviTix.Wiki;

namespace QuaviTix.Web.UI
{
    public class WikiDisplay : CompositeControl, INamingContainer
    {
        private WikiController wikiController;
        /// <summary>
        /// Null until LoadControlState restores it on postback or CreateChildControls creates a
        /// fresh one; this same instance is shared with the controller.
        /// </summary>
        private WikiPageState wikiPageState;
        /// <summary>
        /// Created in the constructor so the template and editor-path properties below can be
        /// assigned from markup before any child controls exist.
        /// </summary>
        private WikiControlSettings controlSettings;
        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }
        /// <summary>
        /// Gives each registered script block a distinct key, starting at 1. ASP.NET ignores a
        /// second RegisterClientScriptBlock call with the same type and key.
        /// </summary>
        private int includeNumber = 1;

        public string SiteName
        {
            // Kept in ViewState so a value set on the first request persists across postbacks;
            // reads return an empty string, never null, when unset.
            get { return (string)ViewState["SiteName"] ?? string.Empty; }
            set { ViewState["SiteName"] = value; }
        }

        public string BaseFolder
        {
            get { return (string)ViewState["BaseFolder"] ?? string.Empty; }
            set { ViewState["BaseFolder"] = value; }
        }

        /// <summary>
        /// Stored only on controlSettings, not in ViewState, so it lasts just for the current
        /// request unless set again, as markup does on every request.
        /// </summary>
        public string CKEditorBasePath
        {
            get { return controlSettings.CKEditorBasePath; }
            set { controlSettings.CKEditorBasePath = value; }
        }

        /// <summary>
        /// The template properties are parsed from inner markup elements and only stored on
        /// controlSettings, which reaches WikiController in CreateChildControls.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DefaultValue(null)]
        [Browsable(false)]
        [Description("The layout template for a normal wiki page display.")]
        public ITemplate LayoutTemplate
        {
            get { return controlSettings.LayoutTemplate; }
            set { controlSettings.LayoutTemplate = value; }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DefaultValue(null)]
        [Browsable(false)]
        [Description("The layout template for an editing wiki page display.")]
        public ITemplate EditLayoutTemplate
        {
            get { return controlSettings.EditLayoutTemplate; }
            set { controlSettings.EditLayoutTemplate = value; }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DefaultValue(null)]
        [Browsable(false)]
        [Description("The view displayed when a non-existent page is requested.")]
        public ITemplate PageNotFoundTemplate
        {
            get { return controlSettings.PageNotFoundTemplate; }
            set { controlSettings.PageNotFoundTemplate = value; }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DefaultValue(null)]
        [Browsable(false)]
        [Description("The view displayed when the user does not have sufficient privileges to view a wiki page.")]
        public ITemplate PageNotAuthorizedTemplate
        {
            get { return controlSettings.PageNotAuthorizedTemplate; }
            set { controlSettings.PageNotAuthorizedTemplate = value; }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DefaultValue(null)]
        [Browsable(false)]
        [Description("The template used to generate wiki control buttons.")]
        public ITemplate ButtonTemplate
        {
            get { return controlSettings.ButtonTemplate; }
            set { controlSettings.ButtonTemplate = value; }
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="WikiDisplay"/> class.
        /// </summary>
        public WikiDisplay()
        {
            // Handlers are attached once, before any lifecycle event, so the settings events
            // raised during later stages already reach the page.
            TraceManager.BeginMethod(TraceComponent.Display, "Ctor");

            controlSettings = new WikiControlSettings();
            controlSettings.StatusChange += controlSettings_StatusChange;
            controlSettings.IncludeResource += controlSettings_IncludeResource;
            controlSettings.TitleSet += controlSettings_TitleSet;
            controlSettings.Redirect += controlSettings_Redirect;

            TraceManager.EndMethod(TraceComponent.Display, "Ctor");
        }

        /// <summary>
        /// Raises the <see cref="E:System.Web.UI.Control.Init"></see> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"></see> object that contains the event data.</param>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // Control state cannot be switched off by the page's view state settings. Without this
            // registration, SaveControlState and LoadControlState are never called and
            // wikiPageState is lost on postback.
            this.Page.RegisterRequiresControlState(this);
        }

        protected override object SaveControlState()
        {
            TraceManager.ExecuteMethod(TraceComponent.Display, "SaveControlState");
            // Saves a Pair of the base state and wikiPageState; LoadControlState unpacks exactly
            // this shape, so the two methods must change together.
            return new Pair(base.SaveControlState(), wikiPageState);
        }

        protected override void LoadControlState(object savedState)
        {
            TraceManager.BeginMethod(TraceComponent.Display, "LoadControlState");

            // A null saved state goes straight to the base; anything else is assumed to be the
            // Pair built by SaveControlState.
            if (savedState != null)
            {
                Pair p = savedState as Pair;

                base.LoadControlState(p.First);
                // If the second item is not a WikiPageState, 'as' leaves the field null, and
                // CreateChildControls then starts with a new state.
                wikiPageState = p.Second as WikiPageState;
            }
            else
            {
                base.LoadControlState(savedState);
            }

            TraceManager.EndMethod(TraceComponent.Display, "LoadControlState");
        }

        protected override void CreateChildControls()
        {
            TraceManager.BeginMethod(TraceComponent.Display, "CreateChildControls");

            // On a first request, or when nothing was restored, the controller starts from an
            // empty state.
            if (wikiPageState == null)
                wikiPageState = new WikiPageState();

            RouteBase route = this.Page.Request.RequestContext.RouteData.Route;
            // When the request did not arrive through routing, the route is rebuilt from the first
            // wiki mapping whose MapTo matches the executing file path, ignoring case; First
            // throws if no mapping matches.
            if (route == null)
            {
                string routeUrl = QuaviTixSettings.WikiMappings
                    .First(m => m.MapTo.Equals(this.Page.Request.AppRelativeCurrentExecutionFilePath, StringComparison.CurrentCultureIgnoreCase))
                    .GetRouteUrl();
                route = new Route(routeUrl, null);
            }

            // A missing PATH_DATA_KEY route value yields null, which WikiPageRequest treats as the
            // root Default page. The controller also receives this control's own Controls
            // collection.
            wikiController = new WikiController(
                new WikiPageRequest(
                    SiteName,
                    BaseFolder,
                    this.Page.User.Identity.Name,
                    (string)this.Page.RouteData.Values[Application.PATH_DATA_KEY],
                    this.Page.IsPostBack),
                wikiPageState,
                controlSettings,
                WikiDataProviderFactory.GetInstance(),
                new WikiUrlManager(BaseFolder, route),
                new WikiRoleManager(),
                this.Controls);

            wikiController.CreateControls();

            TraceManager.EndMethod(TraceComponent.Display, "CreateChildControls");
        }

        protected override void OnPreRender(EventArgs e)
        {
            TraceManager.BeginMethod(TraceComponent.Display, "OnPreRender");

            base.OnPreRender(e);
            // The base call raises this control's PreRender event before the controller's own
            // pre-render step runs.
            wikiController.OnPreRender();

            TraceManager.EndMethod(TraceComponent.Display, "OnPreRender");
        }

        private void controlSettings_StatusChange(object sender, WikiPageStatusEventArgs e)
        {
            TraceManager.BeginMethod(TraceComponent.Display, "controlSettings_StatusChange");
            TraceManager.VariableValue(TraceComponent.Display, "StatusCode", e.StatusCode);
            // The event's status value is cast to its number and becomes the HTTP status code of
            // the response.
            this.Page.Response.StatusCode = (int)e.StatusCode;
            TraceManager.EndMethod(TraceComponent.Display, "controlSettings_StatusChange");
        }

        private void controlSettings_IncludeResource(object sender, IncludeResourceEventArgs e)
        {
            TraceManager.BeginMethod(TraceComponent.Display, "controlSettings_IncludeResource");
            TraceManager.VariableValue(TraceComponent.Display, "IncludeType", e.IncludeType);

            // File scripts and stylesheets are embedded resources resolved to URLs with
            // WikiDisplay as the owning type, then added to Page.Header, which exists only with a
            // server-side head element. Any other IncludeType value is ignored.
            switch (e.IncludeType)
            {
                case IncludeType.ScriptFile:
                    Literal script = new Literal();
                    script.Text = "<script type=\"text/javascript\" src=\"" + this.Page.ClientScript.GetWebResourceUrl(typeof(WikiDisplay), e.Resource) + "\"></script>";
                    this.Page.Header.Controls.Add(script);
                    break;
                case IncludeType.ScriptBlock:
                    // A fresh key on each call means repeated blocks with identical text are all
                    // registered; the true argument makes ASP.NET wrap the text in script tags.
                    this.Page.ClientScript.RegisterClientScriptBlock(typeof(WikiDisplay), (includeNumber++).ToString(), e.Resource, true);
                    break;
                case IncludeType.Stylesheet:
                    HtmlLink css = new HtmlLink();
                    css.Href = this.Page.ClientScript.GetWebResourceUrl(typeof(WikiDisplay), e.Resource);
                    css.Attributes.Add("rel", "stylesheet");
                    css.Attributes.Add("type", "text/css");
                    this.Page.Header.Controls.Add(css);
                    break;
            }
            TraceManager.EndMethod(TraceComponent.Display, "controlSettings_IncludeResource");
        }

        private void controlSettings_TitleSet(object sender, TitleSetEventArgs e)
        {
            TraceManager.BeginMethod(TraceComponent.Display, "controlSettings_TitleSet");

            // Passes the controller's title event on to this control's subscribers with the
            // original sender; with no subscribers nothing happens.
            if (TitleSet != null)
                TitleSet(sender, e);

            TraceManager.EndMethod(TraceComponent.Display, "controlSettings_TitleSet");
        }

        private void controlSettings_Redirect(object sender, RedirectEventArgs e)
        {
            TraceManager.BeginMethod(TraceComponent.Display, "controlSettings_Redirect");

            // Redirect without an endResponse argument ends the response by aborting the request
            // thread, so the closing trace call is normally not reached.
            this.Page.Response.Redirect(e.RedirectUrl);

            TraceManager.EndMethod(TraceComponent.Display, "controlSettings_Redirect");
        }

        /// <summary>
        /// Occurs when a page title is set.
        /// </summary>
        public event EventHandler<TitleSetEventArgs> TitleSet;
    }
}
