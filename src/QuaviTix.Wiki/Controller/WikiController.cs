/*
 * Drives a wiki page through one request. It resolves the site and page the request points at,
 * picks a view from the page mode and the user's permissions, and wires that view's buttons to
 * handlers that either change the page mode or write through the data provider. CreateControls
 * must run first: it calls EnsurePageID, which fills pageState and pageDetails, then builds the
 * view. On a postback, OnPreRender calls GetView again after the click handlers have run, so the
 * view rendered is the one for the mode a handler chose. Editor HTML is turned into stored text by
 * replacing managed anchors with numbered link markers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using QuaviTix.Data;
using QuaviTix.Data.Wiki;
using QuaviTix.Common;
using QuaviTix.Common.Exceptions;
using QuaviTix.Wiki.Views;

namespace QuaviTix.Wiki
{
	internal class WikiController
	{
		#region Constants

		/// <summary>
		/// The name of the css file for managed link styling
		/// </summary>
		public const string MANAGED_LINK_CSS_FILE = "QuaviTix.Resources.ManagedLink.css";


		/// <summary>
		/// The name of the image file for managed links
		/// </summary>
		public const string MANAGED_LINK_IMAGE_FILE = "QuaviTix.Resources.ManagedLink.png";

		/// <summary>
		/// The name of the lookup file for the ckeditor url support file
		/// </summary>
		public const string CKEDITOR_URL_REDIRECT_FILE = "QuaviTix.Resources.ckeditor_urls.js";


		/// <summary>
		/// Control ID that will contain all of the content
		/// </summary>
		public const string CONTENT_CONTROL_ID = "contentPlaceHolder";


		/// <summary>
		/// Control ID that will contain all of the controls (buttons, settings, etc.)
		/// </summary>
		public const string CONTROLS_CONTROL_ID = "controlsPlaceHolder";


		/// <summary>
		/// Control ID that wiill contain the revision information for the page
		/// </summary>
		public const string REVISION_INFO_CONTROL_ID = "revisionInfo";


		/// <summary>
		/// Base ID to prepended to all button controls
		/// </summary>
		public const string BUTTON_CONTROL_ID = "buttonControl";

		/// <summary>
		/// Non-breaking spaces that ContentViewBase places between adjacent layout buttons.
		/// </summary>
		public const string BUTTON_SPACER = "&nbsp;&nbsp;";

		#endregion

		#region Regex fields

		/// <summary>
		/// Recognises only managed anchors written exactly as href, then pageid, then an optional
		/// target, all in double quotes. Anchors in any other shape remain ordinary text. The
		/// capturing groups keep matched anchors as separate elements in Split's output.
		/// </summary>
		static readonly Regex clientSplitPattern = new Regex( @"(<a +href=""[^""]+"" +pageid=""\d+"">.+?</a>)|(<a +href=""[^""]+"" +pageid=""\d+"" +target=""[^""]+"">.+?</a>)", RegexOptions.Compiled );

		/// <summary>
		/// For example, &lt;a href="#" pageid="7"&gt;Home&lt;/a&gt; gives pageid "7", text "Home"
		/// and an empty target, because the optional group does not participate.
		/// </summary>
		static readonly Regex clientLinkPattern = new Regex( @"<a +href=""[^""]+"" +pageid=""(?<pageid>\d+)""( +target=""(?<target>[^""]+)"")?>(?<text>.+?)</a>", RegexOptions.Compiled );

		#endregion

		#region Universal Constants

		/// <summary>
		/// Negative sentinel values. HEAD_REVISION is the RevisionNumber a new WikiPageState starts
		/// with and the value the handlers reset to when they leave a revision.
		/// </summary>
		internal const int IMPOSSIBLE_PAGE_ID		= -1;
		internal const int IMPOSSIBLE_FOLDER_ID		= -1;
		internal const int HEAD_REVISION			= -1;
		internal const int PENDING_REVISION			= -2;

		#endregion

		#region Private State Fields

		IWikiPageRequest pageRequest;
		IWikiPageState pageState;
		IWikiDataProvider dataProvider;
		IWikiUrlManager urlManager;
		IWikiSecurityManager securityManager;
		ControlCollection controls;
		WikiControlSettings controlSettings;
		/// <summary>
		/// Assigned by EnsurePageID only when a page is found. GetView and the handlers dereference
		/// it without checks, so they depend on PageFound being true.
		/// </summary>
		PageDetails pageDetails;

		#endregion

		#region Constructor

		public WikiController( IWikiPageRequest wikiPageRequest, IWikiPageState wikiPageState, WikiControlSettings wikiControlSettings, IWikiDataProvider wikiDataProvider, IWikiUrlManager wikiUrlManager, IWikiRoleManager wikiRoleManager, ControlCollection controlCollection )
		{
			TraceManager.BeginMethod( TraceComponent.Controller, "Ctor" );

			if ( wikiPageRequest == null ) throw new ArgumentNullException( "wikiPageRequest" );
			if ( wikiPageState == null ) throw new ArgumentNullException( "wikiPageState" );
			if ( wikiControlSettings == null ) throw new ArgumentNullException( "wikiControlSettings" );
			if ( wikiDataProvider == null ) throw new ArgumentNullException( "wikiDataProvider" );
			if ( wikiUrlManager == null ) throw new ArgumentNullException( "wikiUrlManager" );
			if ( controlCollection == null ) throw new ArgumentNullException( "controlCollection" );

			pageRequest = wikiPageRequest;
			pageState = wikiPageState;
			controlSettings = wikiControlSettings;
			dataProvider = wikiDataProvider;
			urlManager = wikiUrlManager;
			// Built here rather than injected, and bound to the requesting user's name. Its
			// permissions are filled by DeterminePagePermissions in GetView.
			securityManager = new WikiSecurityManager( pageRequest.CurrentUsername, dataProvider, wikiRoleManager );

			controls = controlCollection;

			TraceManager.EndMethod( TraceComponent.Controller, "Ctor" );
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Creates all the controls necessary to render the view
		/// </summary>
		public void CreateControls()
		{
			TraceManager.BeginMethod( TraceComponent.Controller, "CreateControls" );

			// This must come before GetView, which reads the pageState flags and pageDetails that
			// EnsurePageID sets.
			EnsurePageID();

			// build controls, raising events only on the first request
			GetView().BuildControlTree( controls, ! pageRequest.IsPostBack );

			TraceManager.EndMethod( TraceComponent.Controller, "CreateControls" );
		}

		/// <summary>
		/// Wires events and set properties for the controls
		/// </summary>
		public void OnPreRender()
		{
			TraceManager.BeginMethod( TraceComponent.Controller, "OnPreRender" );

			// Rebuild the control tree to support the view, but this time
			// we will raise events and initialize values from state
			IWikiView view;

			// On a first request, the tree built by CreateControls has already raised events, so
			// nothing is rebuilt.
			if ( pageRequest.IsPostBack )
			{
				// The view is chosen again because a click handler may have changed the page mode,
				// the page state or the permissions since CreateControls ran.
				view = GetView();

				view.BuildControlTree( controls, true );

				// fire title set regardless of type because it isn't a fired
				// event, and also because views have no idea about the control settings
				if ( pageState.IsInitialized && ! ( view is IViewFiresTitleSetEvent ) )
				{
					// Views implementing IViewFiresTitleSetEvent raise the title themselves. For
					// all other views the title is read from the provider here, so a title saved
					// earlier in this postback is the one reported.
					controlSettings.OnTitleSet( this, new TitleSetEventArgs( dataProvider.GetPageTitle(pageState.PageID) ) );
				}
			}

			TraceManager.EndMethod( TraceComponent.Controller, "OnPreRender" );
		}

		#endregion

		#region Private Methods

		void EnsurePageID()
		{
			TraceManager.BeginMethod( TraceComponent.Controller, "EnsurePageID" );

			PageLookup lookup;

			// On the first lookup there are three outcomes. A found page initializes the state and
			// takes its details from the lookup. A known site without the page is marked
			// page-not-found. An unknown site is marked site-not-found.
			if ( ! pageState.IsInitialized )
			{
				lookup = dataProvider.LookupPage( pageRequest.SiteName, pageRequest.GetFullPath(), pageRequest.RequestedPage );
				if ( lookup.SiteFound )
				{
					if ( lookup.PageFound )
					{
						TraceManager.WriteFormat( TraceComponent.Controller, TraceLevel.Info, "Page ID {0} found", lookup.PageID );
						pageState.Initialize( lookup.PageID );
						pageDetails = lookup.Details;
					}
					else
					{
						pageState.InitializePageNotFound();
					}
				}
				else
				{
					pageState.InitializeSiteNotFound();
				}
			}
			else if ( pageState.PageFound )
			{
				// The state is already initialized, but pageDetails is an instance field of this
				// controller, so it is reloaded from the provider on every request for a found
				// page.
				pageDetails = dataProvider.GetPageDetails( pageState.PageID );
			}

			TraceManager.EndMethod( TraceComponent.Controller, "EnsurePageID" );
		}

		IWikiView GetView()
		{
			TraceManager.BeginMethod( TraceComponent.Controller, "GetView" );

			IWikiView view;

			// Checks run in order: a found page gets a mode-specific view; otherwise a known site
			// gets the not-found view; otherwise the new-site view is shown.
			if ( pageState.PageFound )
			{
				// determine the user's permissions for this page
				securityManager.DeterminePagePermissions( pageDetails.Secured, pageState.PageID );

				// Unless a specific page mode was requested, guess what the page mode should be
				if ( pageState.PageMode == WikiPageMode.Unknown )
				{
					// This runs only while the mode is still Unknown. ChangePageMode also clears
					// the view model.
					pageState.ChangePageMode( SelectPageMode( securityManager, pageDetails ) );
				}

				// make sure the page can be viewed in this mode
				if ( securityManager.IsWikiPageModeAuthorized( pageState.PageMode ) )
				{
					TraceManager.VariableValue( TraceComponent.Controller, "PageMode", pageState.PageMode );

					switch ( pageState.PageMode )
					{
						case WikiPageMode.ViewPage:
							view = GenerateNormalView();
							break;

						case WikiPageMode.EditPage:
							view = GenerateEditView();
							break;

						case WikiPageMode.CreatePage:
							view = GenerateNewPageView();
							break;

						case WikiPageMode.EditPermissions:
							view = GenerateEditPermissionsView();
							break;

						case WikiPageMode.ViewRevisionList:
							view = GenerateRevisionListView();
							break;

						case WikiPageMode.ViewPageRevision:
							view = GenerateRevisionView();
							break;

						case WikiPageMode.ViewPagePending:
							view = GeneratePendingView();
							break;

						case WikiPageMode.PageSettings:
							view = GeneratePageSettingsView();
							break;

						default:
							// Unknown cannot reach this point, because SelectPageMode returns only
							// ViewPage or ViewPagePending.
							throw new InvalidEnumerationValueException( typeof( WikiPageMode ), pageState.PageMode );
					}
				}
				else
				{
					// The page mode stays unchanged when it is not authorized; only the
					// not-authorized view is shown.
					view = GenerateNotAuthorizedView();
				}

			}
			else if ( pageState.SiteFound )
			{
				view = GenerateNotFoundView();
			}
			else
			{
				// Neither the site nor the page was found, so the view offered is one for creating
				// the site.
				view = GenerateNewSiteView();
			}

			TraceManager.EndMethod( TraceComponent.Controller, "GetView" );

			return view;
		}

		/// <summary>
		/// The pending view is chosen only when the page is publishable, has a pending revision,
		/// and that revision was written by the current user. Another user's pending draft leaves
		/// the mode at ViewPage.
		/// </summary>
		static WikiPageMode SelectPageMode( IWikiSecurityManager securityManager, PageDetails details )
		{
			WikiPageMode mode = WikiPageMode.ViewPage;

			// check for a pending revision if they can auth
			if ( details.Publishable && details.PendingRevision && securityManager.IsSameUser( details.PendingRevisionAuthor ) )
			{
				mode = WikiPageMode.ViewPagePending;
			}

			return mode;
		}

		/// <summary>
		/// Turns editor HTML into stored text plus a link list. For example, "Go &lt;a href="#"
		/// pageid="7"&gt;Home&lt;/a&gt;!" becomes "Go {[link:1]}!" with one link to page 7, key 1,
		/// text "Home" and an empty target. Keys are renumbered from 1 in order of appearance on
		/// each save.
		/// </summary>
		private static PageContent GetPageContentFromRawText( string title, string rawText )
		{
			TraceManager.BeginMethod( TraceComponent.Controller, "GetPageContentFromRawText" );

			int linkKey = 1;

			List<InternalPageLink> links = new List<InternalPageLink>();

			string[] parts = clientSplitPattern.Split( rawText );

			StringBuilder sb = new StringBuilder();

			Match match;
			String text, pageID, target;

			foreach ( string part in parts )
			{
				match = clientLinkPattern.Match( part );
				if ( match.Success )
				{
					text = match.Groups["text"].Value;
					pageID = match.Groups["pageid"].Value;
					target = match.Groups["target"].Value;

					// A pageid too large for Int32 makes Int32.Parse throw OverflowException.
					links.Add( new InternalPageLink( Int32.Parse( pageID ), linkKey, string.Empty, text, target ) );

					// The doubled braces escape String.Format, producing the literal {[link:N]}
					// marker that ContentViewBase later matches when rendering.
					sb.Append( String.Format( "{{[link:{0}]}}", linkKey ) );

					linkKey++;
				}
				else
				{
					sb.Append( part );
				}
			}

			TraceManager.EndMethod( TraceComponent.Controller, "GetPageContentFromRawText" );

			return new PageContent(title, sb.ToString(), links);
		}

		#endregion

		#region Generate Views for IWikiViewProvider

		IWikiView GenerateNormalView()
		{
			TraceManager.BeginMethod( TraceComponent.Controller, "GenerateNormalView" );

			// The normal view exposes six buttons, and each one is bound to a handler that only
			// switches the page mode.
			NormalView normalView = new NormalView( pageState.PageID, pageDetails, controlSettings, dataProvider, urlManager, securityManager );

			// bind events
			normalView.EditButtonClick += new EventHandler( WikiContent_Edit_Click );
			normalView.SettingsButtonClick += new EventHandler( WikiContent_Settings_Click );
			normalView.EditPermissionsButtonClick += new EventHandler( WikiContent_EditPermissions_Click );
			normalView.ViewRevisionsButtonClick += new EventHandler( WikiContent_RevisionList_Click );
			normalView.ViewPendingButtonClick += new EventHandler( WikiContent_Pending_Click );
			normalView.CreatePageButtonClick += new EventHandler( WikiContent_CreatePage_Click );

			TraceManager.EndMethod( TraceComponent.Controller, "GenerateNormalView" );

			return normalView;
		}

		IWikiView GenerateEditView()
		{
			TraceManager.BeginMethod( TraceComponent.Controller, "GenerateEditView" );

			EditView editView = new EditView( pageState.PageID, pageRequest.BaseFolder, pageDetails, controlSettings, dataProvider, urlManager, securityManager );

			editView.CancelButtonClick		+= new EventHandler( EditPage_Cancel_Click );
			editView.SaveButtonClick		+= new EventHandler<SavePageEventArgs>( EditPage_Save_Click );
			editView.SavePublishButtonClick	+= new EventHandler<SavePageEventArgs>( EditPage_SavePublish_Click );

			TraceManager.EndMethod( TraceComponent.Controller, "GenerateEditView" );

			return editView;
		}

		IWikiView GenerateNotFoundView()
		{
			TraceManager.ExecuteMethod( TraceComponent.Controller, "GenerateNotFoundView" );

			return new NotFoundView( controlSettings );
		}

		IWikiView GenerateNotAuthorizedView()
		{
			TraceManager.ExecuteMethod( TraceComponent.Controller, "GenerateNotAuthorizedView" );

			return new NotAuthorizedView( controlSettings );
		}

		IWikiView GenerateEditPermissionsView()
		{
			TraceManager.BeginMethod( TraceComponent.Controller, "GenerateEditPermissionsView" );

			// The view model is kept in pageState so that edits made across postbacks survive.
			// ChangePageMode clears it, so the next visit to this mode reloads the model from the
			// provider.
			EditPermissions editPermissions = pageState.ViewModel as EditPermissions;

			if ( pageState.ViewModel == null )
			{
				pageState.ViewModel = editPermissions = dataProvider.GetEditPermissions( pageState.PageID );
			}

			EditPermissionsView editPermissionsView = new EditPermissionsView( controlSettings, editPermissions );

			editPermissionsView.CancelButtonClick			+= new EventHandler( EditPermissions_Cancel_Click );
			editPermissionsView.SaveButtonClick				+= new EventHandler( EditPermissions_Save_Click );
			editPermissionsView.RemoveSpecificButtonClick	+= new EventHandler( EditPermissions_RemoveSpecific_Click );

			TraceManager.EndMethod( TraceComponent.Controller, "GenerateEditPermissionsView" );

			return editPermissionsView;
		}

		IWikiView GenerateRevisionListView()
		{
			TraceManager.BeginMethod( TraceComponent.Controller, "GenerateRevisionListView" );

			RevisionListView revisionListView = new RevisionListView( pageState.PageID, controlSettings, dataProvider );

			revisionListView.NormalViewButtonClick += new EventHandler( RevisionList_NormalView_Click );
			revisionListView.ViewRevisionButtonClick += new EventHandler<ViewRevisionEventArgs>( RevisionList_ViewRevision_Click );

			TraceManager.EndMethod( TraceComponent.Controller, "GenerateRevisionListView" );

			return revisionListView;
		}

		IWikiView GenerateRevisionView()
		{
			TraceManager.BeginMethod( TraceComponent.Controller, "GenerateRevisionView" );

			RevisionView view = new RevisionView( pageState.PageID, pageState.RevisionNumber, controlSettings, dataProvider, urlManager );

			view.ViewRevisionsButtonClick += new EventHandler( PageRevision_RevisionList_Click );
			view.CloneToHeadButtonClick += new EventHandler( PageRevision_CloneToHead_Click );

			TraceManager.EndMethod( TraceComponent.Controller, "GenerateRevisionView" );

			return view;
		}

		IWikiView GenerateNewSiteView()
		{
			TraceManager.BeginMethod( TraceComponent.Controller, "GenerateNewSiteView" );

			NewSiteView view = new NewSiteView( pageRequest.SiteName, pageRequest.BaseFolder, controlSettings, dataProvider, securityManager );

			view.CreateButtonClick += new EventHandler<CreateNewSiteEventArgs>( NewSite_Create_Click );

			TraceManager.EndMethod( TraceComponent.Controller, "GenerateNewSiteView" );

			return view;
		}

		IWikiView GenerateNewPageView()
		{
			TraceManager.BeginMethod( TraceComponent.Controller, "GenerateNewPageView" );

			NewPageView view = new NewPageView( pageState.PageID, pageRequest.BaseFolder, controlSettings, dataProvider, urlManager, securityManager );

			view.CancelButtonClick	+= new EventHandler( NewPage_Cancel_Click );
			view.SaveButtonClick	+= new EventHandler<SavePageEventArgs>( NewPage_Save_Click );

			TraceManager.EndMethod( TraceComponent.Controller, "GenerateNewPageView" );

			return view;
		}

		IWikiView GeneratePageSettingsView()
		{
			TraceManager.BeginMethod( TraceComponent.Controller, "GeneratePageSettingsView" );

			ViewModels.PageSettingsViewModel viewModel = pageState.ViewModel as ViewModels.PageSettingsViewModel;

			if ( viewModel == null )
			{
				// Settings are loaded only for the parts the user may manage; the other part is
				// passed as null.
				pageState.ViewModel = viewModel = new ViewModels.PageSettingsViewModel(
					securityManager.CanManagePublishing,
					securityManager.CanManageRevisions,
					securityManager.CanManagePublishing ? dataProvider.GetPublicationSettings( pageState.PageID ) : null,
					securityManager.CanManageRevisions ? dataProvider.GetRetentionSettings( pageState.PageID ) : null );
			}

			PageSettingsView view = new PageSettingsView( controlSettings, viewModel );

			view.CancelButtonClick += new EventHandler( PageSettings_Cancel_Click );
			view.SaveButtonClick += new EventHandler<SaveViewModelEventArgs>( PageSettings_Save_Click );

			TraceManager.EndMethod( TraceComponent.Controller, "GeneratePageSettingsView" );

			return view;
		}

		IWikiView GeneratePendingView()
		{
			TraceManager.BeginMethod( TraceComponent.Controller, "GeneratePendingView" );

			PendingView view = new PendingView( pageState.PageID, pageDetails, controlSettings, dataProvider, urlManager, securityManager );

			view.ViewCurrentButtonClick += new EventHandler( Pending_Current_Click );
			view.EditButtonClick += new EventHandler( Pending_Edit_Click );
			view.PublishButtonClick += new EventHandler( Pending_Publish_Click );
			view.DeleteButtonClick += new EventHandler( Pending_Delete_Click );

			TraceManager.EndMethod( TraceComponent.Controller, "GeneratePendingView" );

			return view;
		}

		#endregion

		#region Page and View Event Handlers

		void EditPage_Cancel_Click( Object sender, EventArgs e )
		{
			// This returns to the pending view whenever a pending revision exists, whoever wrote
			// it. GetView then checks that mode against the user's permissions.
			if ( pageDetails.Publishable && pageDetails.PendingRevision )
			{
				pageState.ChangePageMode( WikiPageMode.ViewPagePending );
			}
			else
			{
				pageState.ChangePageMode( WikiPageMode.ViewPage );
			}
		}

		/// <summary>
		/// Saves without publishing. In a publishable wiki the save becomes the current user's
		/// pending revision. pageDetails is updated in memory so that OnPreRender's GetView, which
		/// does not reload it, sees the pending state.
		/// </summary>
		void EditPage_Save_Click( Object sender, SavePageEventArgs e )
		{
			PageContent content = GetPageContentFromRawText( e.PageTitle, e.RawContent );

			dataProvider.UpdatePage( pageState.PageID, securityManager.CurrentUsername, content, false );

			// redirect to the pending page if this is a publishable wiki
			if ( pageDetails.Publishable )
			{
				pageDetails.PendingRevision = true;
				pageDetails.PendingRevisionAuthor = securityManager.CurrentUsername;

				pageState.ChangePageMode( WikiPageMode.ViewPagePending );
			}
			else
			{
				pageState.ChangePageMode( WikiPageMode.ViewPage );
			}
		}
		
		void EditPage_SavePublish_Click( Object sender, SavePageEventArgs e )
		{
			PageContent content = GetPageContentFromRawText( e.PageTitle, e.RawContent );

			// Passes true, unlike EditPage_Save_Click, and then clears the pending flags in
			// memory, so the following view shows no pending draft.
			dataProvider.UpdatePage( pageState.PageID, securityManager.CurrentUsername, content, true );

			pageDetails.PendingRevision = false;
			pageDetails.PendingRevisionAuthor = String.Empty;

			pageState.ChangePageMode( WikiPageMode.ViewPage );
		}

		void EditPermissions_Cancel_Click( Object sender, EventArgs e )
		{
			pageState.ChangePageMode( WikiPageMode.ViewPage );
		}

		void EditPermissions_RemoveSpecific_Click( Object sender, EventArgs e )
		{
			dataProvider.RemovePageSpecificPermissions( pageState.PageID );

			pageState.ChangePageMode( WikiPageMode.ViewPage );
		}

		void EditPermissions_Save_Click( Object sender, EventArgs e )
		{
			// Saves the view model cached in pageState, then recomputes permissions. If the user
			// removed their own access, the ViewPage check in OnPreRender shows the not-authorized
			// view.
			dataProvider.SavePagePermissions( pageState.PageID, pageState.ViewModel as EditPermissions );

			// determine if we still have permissions
			securityManager.DeterminePagePermissions( pageDetails.Secured, pageState.PageID );

			pageState.ChangePageMode( WikiPageMode.ViewPage );
		}

		void NewSite_Create_Click( Object sender, CreateNewSiteEventArgs e )
		{
			// create the 'door' page
			dataProvider.CreateNewSite(pageRequest.SiteName, e.SecurityEnabled, pageRequest.BaseFolder, e.Creator );

			// reset -- will work out find the id and initialize the page
			pageState.Reset();

			// After Reset, this repeats the full lookup, so the new site's page is found and
			// pageDetails is filled for the view built in OnPreRender.
			EnsurePageID();
		}

		void NewPage_Cancel_Click( Object sender, EventArgs e )
		{
			pageState.ChangePageMode( WikiPageMode.ViewPage );
		}

		void NewPage_Save_Click( Object sender, SavePageEventArgs e )
		{
			PageContent content = GetPageContentFromRawText( e.PageTitle, e.RawContent );

			// The new page's URL is the current full path with the page name appended directly.
			// The redirect leaves the page mode unchanged.
			dataProvider.CreateNewPage( pageRequest.SiteName, pageRequest.GetFullPath(), e.PageName, pageRequest.CurrentUsername, content );

			controlSettings.RequestRedirect( urlManager.GetVirtualUrl( pageRequest.GetFullPath() + e.PageName ) );
		}

		void PageRevision_RevisionList_Click( Object sender, EventArgs e )
		{
			pageState.ChangePageMode( WikiPageMode.ViewRevisionList );
			// The revision number is reset so that later modes do not keep pointing at an old
			// revision.
			pageState.RevisionNumber = HEAD_REVISION;
		}

		void PageRevision_CloneToHead_Click( Object sender, EventArgs e )
		{
			// Uses the revision number set by RevisionList_ViewRevision_Click, and then returns to
			// the head revision.
			dataProvider.CloneRevisionToHead( pageState.PageID, pageState.RevisionNumber, pageRequest.CurrentUsername );

			pageState.RevisionNumber = HEAD_REVISION;
			pageState.ChangePageMode( WikiPageMode.ViewPage );
		}

		void PageSettings_Cancel_Click( Object sender, EventArgs e )
		{
			pageState.ChangePageMode( WikiPageMode.ViewPage );
		}

		void PageSettings_Save_Click( Object sender, SaveViewModelEventArgs e )
		{
			ViewModels.PageSettingsViewModel viewModel = e.ViewModel as ViewModels.PageSettingsViewModel;

			// Only the parts the user could manage when the model was built are saved. The
			// pageDetails flags are updated in memory for the rest of this request.
			if ( viewModel.CanManagePublishing )
			{
				dataProvider.SavePublicationSettings( pageState.PageID, viewModel.PublicationSettings );

				pageDetails.Publishable = viewModel.PublicationSettings.Publishable;
			}

			if ( viewModel.CanManageRevisions )
			{
				dataProvider.SaveRetentionSettings( viewModel.RetentionSettings );

				// Any retention unit other than None counts as versioned.
				pageDetails.Versioned = ( viewModel.RetentionSettings.Unit != RetentionUnit.None );
			}

			pageState.ChangePageMode( WikiPageMode.ViewPage );
		}

		void Pending_Current_Click( Object sender, EventArgs e )
		{
			pageState.ChangePageMode( WikiPageMode.ViewPage );
		}

		void Pending_Delete_Click( Object sender, EventArgs e )
		{
			dataProvider.DeletePendingRevision( pageState.PageID );

			pageState.ChangePageMode( WikiPageMode.ViewPage );

			// Clearing the flag in memory stops EditPage_Cancel_Click and SelectPageMode from
			// seeing the deleted draft during this request.
			pageDetails.PendingRevision = false;
		}

		void Pending_Edit_Click( Object sender, EventArgs e )
		{
			pageState.ChangePageMode( WikiPageMode.EditPage );
		}

		void Pending_Publish_Click( Object sender, EventArgs e )
		{
			dataProvider.PublishPage( pageState.PageID );

			pageState.ChangePageMode( WikiPageMode.ViewPage );

			// Cleared for the same reason as in Pending_Delete_Click, because the pending revision
			// is no longer pending after publishing.
			pageDetails.PendingRevision = false;
		}

		void RevisionList_NormalView_Click( Object sender, EventArgs e )
		{
			pageState.ChangePageMode( WikiPageMode.ViewPage );
		}

		void RevisionList_ViewRevision_Click( Object sender, ViewRevisionEventArgs e )
		{
			pageState.ChangePageMode( WikiPageMode.ViewPageRevision );
			// GenerateRevisionView reads this number when OnPreRender rebuilds the view.
			pageState.RevisionNumber = e.RevisionNumber;
		}

		void WikiContent_CreatePage_Click( Object sender, EventArgs e )
		{
			pageState.ChangePageMode( WikiPageMode.CreatePage );
		}

		void WikiContent_Edit_Click( Object sender, EventArgs e )
		{
			// These mode switches change no data. GetView in OnPreRender checks the new mode
			// against the user's permissions before building its view.
			pageState.ChangePageMode( WikiPageMode.EditPage );
		}
		
		void WikiContent_EditPermissions_Click( Object sender, EventArgs e )
		{
			pageState.ChangePageMode( WikiPageMode.EditPermissions );
		}

		void WikiContent_Pending_Click( Object sender, EventArgs e )
		{
			pageState.ChangePageMode( WikiPageMode.ViewPagePending );
		}

		
		void WikiContent_RevisionList_Click( Object sender, EventArgs e )
		{
			pageState.ChangePageMode( WikiPageMode.ViewRevisionList );
		}
		
		void WikiContent_Settings_Click( Object sender, EventArgs e )
		{
			pageState.ChangePageMode( WikiPageMode.PageSettings );
		}

		#endregion
	}
}
