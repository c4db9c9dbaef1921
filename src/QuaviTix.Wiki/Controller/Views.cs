/*
 * Base classes for wiki views: every view holds the control settings, data views add a page ID and
 * a data provider, and content views turn stored page text into ASP.NET controls. Stored text
 * carries link markers of the form {[link:N]}. GetContentControls splits the text on those markers
 * and replaces each one with a hyperlink built from the content's link list, while other text
 * becomes literals. GetLayoutControls instantiates the layout template, fills its content and
 * controls placeholders, and places buttons that GetButton creates from the button template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using QuaviTix.Common;
using QuaviTix.Common.Exceptions;
using QuaviTix.Data;
using QuaviTix.Data.Wiki;
using QuaviTix.Wiki.Templates;

namespace QuaviTix.Wiki.Views
{
	abstract class ViewBase : IWikiView
	{
		protected WikiControlSettings controlSettings;

		/// <summary>
		/// WikiController calls this with raiseEvents true on a first request; on a postback it
		/// calls it once with false while creating controls and again with true during pre-render.
		/// </summary>
		public abstract void BuildControlTree( ControlCollection controls, bool raiseEvents );

		public ViewBase( WikiControlSettings wikiControlSettings )
		{
			if ( wikiControlSettings == null ) throw new ArgumentNullException( "wikiControlSettings" );

			controlSettings = wikiControlSettings;
		}
	}

	abstract class DataViewBase : ViewBase
	{
		protected int pageID;
		protected IWikiDataProvider dataProvider;

		public DataViewBase( int wikiPageID, WikiControlSettings wikiControlSettings, IWikiDataProvider wikiDataProvider )
			: base( wikiControlSettings )
		{
			if ( wikiDataProvider == null ) throw new ArgumentNullException( "wikiDataProvider" );

			dataProvider = wikiDataProvider;
			pageID = wikiPageID;
		}
	}

	abstract class ContentViewBase : DataViewBase
	{
		/// <summary>
		/// The capturing group makes Regex.Split keep each marker as its own element, so "See
		/// {[link:3]} now" splits into "See ", "{[link:3]}" and " now".
		/// </summary>
		static readonly Regex databaseSplitPattern = new Regex( @"(\{\[link:\d+\]\})", RegexOptions.Compiled );
		/// <summary>
		/// Matches a single isolated marker and captures its numeric key, which is looked up
		/// against PageContent.Links.
		/// </summary>
		static readonly Regex databaseLinkPattern = new Regex( @"\{\[link:(\d+)\]\}", RegexOptions.Compiled );

		private IWikiUrlManager urlManager;

		public ContentViewBase( int wikiPageID, WikiControlSettings wikiControlSettings, IWikiDataProvider wikiDataProvider, IWikiUrlManager wikiUrlManager )
			: base( wikiPageID, wikiControlSettings, wikiDataProvider )
		{
			if ( wikiUrlManager == null ) throw new ArgumentNullException( "wikiUrlManager" );

			urlManager = wikiUrlManager;
		}

		protected void GetContentControls( PageContent content, Control hostControl, bool editMode = false )
		{
			/* split text using the tokenized page links */
			string[] parts = databaseSplitPattern.Split( content.Text );

			Match match;
			InternalPageLink link;
			HyperLink linkControl;

			foreach ( string part in parts )
			{
				// Split yields empty strings where a marker starts or ends the text or two markers
				// are adjacent; these add nothing and are skipped.
				if ( !String.IsNullOrEmpty( part ) )
				{
					match = databaseLinkPattern.Match( part );

					if ( match.Success )
					{
						// A key with more digits than Int32 can hold makes Convert.ToInt32 throw
						// OverflowException.
						int pageLinkKey = Convert.ToInt32( match.Groups[1].Value );

						// If several links share this key, only the first one in the list is used.
						link = content.Links.Where( pl => pl.PageLinkKey == pageLinkKey ).FirstOrDefault();

						// a marker without its link (text typed as a marker) stays as it was written
						if ( link == null )
						{
							hostControl.Controls.Add( new System.Web.UI.WebControls.Literal() { Text = part } );
							continue;
						}

						linkControl = new HyperLink();

						linkControl.Text = link.DisplayText;

						// HTML management processing occurs on the client,
						// so we'll just simulate the links for now
						if ( editMode )
						{
							// The pageid attribute is what WikiController's client link patterns
							// read back from submitted editor HTML to rebuild the link markers.
							linkControl.NavigateUrl = "javascript:void(0);";
							linkControl.Attributes.Add( "pageid", link.LinkPageID.ToString() );
						}
						else
						{
							linkControl.NavigateUrl = urlManager.GetVirtualUrl( link.FullPath );
						}

						linkControl.Target = link.Target;

						hostControl.Controls.Add( linkControl );
					}
					else
					{
						hostControl.Controls.Add( new System.Web.UI.WebControls.Literal() { Text = part } );
					}
				}
			}
		}

		/// <summary>
		/// Builds the layout template with a line of information, the content and the buttons given
		/// </summary>
		protected Control GetLayoutControls( PageContent content, string information, IList<WikiControlButton> buttons )
		{
			Control layoutControl = new Control();

			// When no layout template is configured, the built-in default layout is used.
			ITemplate layout = controlSettings.LayoutTemplate ?? new WikiDefaultLayoutTemplate();
			layout.InstantiateIn( layoutControl );

			// Both placeholders are required; a custom template that lacks either one fails here
			// with MissingControlException instead of rendering partially.
			Control contentPlaceHolder = layoutControl.FindControlRecursive( WikiController.CONTENT_CONTROL_ID );
			if ( contentPlaceHolder == null ) throw new MissingControlException( WikiController.CONTENT_CONTROL_ID, null, "layout template" );

			Control controlsPlaceHolder = layoutControl.FindControlRecursive( WikiController.CONTROLS_CONTROL_ID );
			if ( controlsPlaceHolder == null ) throw new MissingControlException( WikiController.CONTROLS_CONTROL_ID, null, "layout template" );

			// The information paragraph is added before the content, so it renders above the page
			// text.
			contentPlaceHolder.Controls.Add( new HtmlGenericControl( "p" ) { ID = WikiController.REVISION_INFO_CONTROL_ID, InnerText = information } );
			GetContentControls( content, contentPlaceHolder );

			// Spacers go only between buttons: three buttons give button, spacer, button, spacer,
			// button, and an empty list adds nothing.
			for ( int i = 0; i < buttons.Count; i++ )
			{
				if ( i != 0 )
					controlsPlaceHolder.Controls.Add( new Literal() { Text = WikiController.BUTTON_SPACER } );

				controlsPlaceHolder.Controls.Add( buttons[i].RootControl );
			}

			return layoutControl;
		}

		/// <summary>
		/// Creates a button from the button template
		/// </summary>
		protected WikiControlButton GetButton( string text, EventHandler click )
		{
			// Each call builds a fresh control tree from the button template, with this text and
			// click handler attached.
			WikiControlButton button = WikiControlButton.GetFromTemplate( controlSettings.ButtonTemplate );
			button.ButtonControl.Text = text;
			button.ButtonControl.Click += click;

			return button;
		}
	}
}
