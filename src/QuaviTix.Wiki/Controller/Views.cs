using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using QuaviTix.Data;
using QuaviTix.Data.Wiki;

namespace QuaviTix.Wiki.Views
{
	abstract class ViewBase : IWikiView
	{
		protected WikiControlSettings controlSettings;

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
		static readonly Regex databaseSplitPattern = new Regex( @"(\{\[link:\d+\]\})", RegexOptions.Compiled );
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
				if ( !String.IsNullOrEmpty( part ) )
				{
					match = databaseLinkPattern.Match( part );

					if ( match.Success )
					{
						int pageLinkKey = Convert.ToInt32( match.Groups[1].Value );

						link = content.Links.Where( pl => pl.PageLinkKey == pageLinkKey ).First();

						linkControl = new HyperLink();

						linkControl.Text = link.DisplayText;

						// HTML management processing occurs on the client,
						// so we'll just simulate the links for now
						if ( editMode )
						{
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
	}
}
