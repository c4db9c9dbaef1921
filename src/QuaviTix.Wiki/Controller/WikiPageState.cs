/*
 * Holds the controller's page state: three lookup flags, the page ID, the page mode, the revision
 * number and the view model of the current form. The flags live in a BitArray, and each Initialize
 * method sets them together. ChangePageMode always clears ViewModel, so a view reloads its model
 * after every mode change.
 */
using System;
using System.Collections;
using QuaviTix.Wiki.ViewModels;

namespace QuaviTix.Wiki
{
	[Serializable]
	class WikiPageState : IWikiPageState
	{
		#region Constants

		private const int BITS_INITIALIZED = 0;
		private const int BITS_PAGE_FOUND = 1;
		private const int BITS_SITE_FOUND = 2;

		#endregion

		#region Private Fields

		private BitArray bits;

		#endregion

		#region IWikiPageState Members

		public bool IsInitialized
		{
			get { return bits[BITS_INITIALIZED]; }
			private set { bits[BITS_INITIALIZED] = value; }
		}

		public bool SiteFound
		{
			get { return bits[BITS_SITE_FOUND]; }
			private set { bits[BITS_SITE_FOUND] = value; }
		}

		public bool PageFound
		{
			get { return bits[BITS_PAGE_FOUND]; }
			private set { bits[BITS_PAGE_FOUND] = value; }
		}

		public int PageID
		{
			get;
			private set;
		}

		public int RevisionNumber
		{
			get;
			set;
		}

		public WikiPageMode PageMode
		{
			get;
			private set;
		}

		public IWikiViewModel ViewModel
		{
			get;
			set;
		}

		#endregion

		#region Public Constructor

		public WikiPageState()
		{
			// All three bits start false. PageID starts at 0, and the mode is Unknown until
			// GetView selects one.
			bits = new BitArray( 3 );
			IsInitialized = false;
			PageMode = WikiPageMode.Unknown;
			RevisionNumber = WikiController.HEAD_REVISION;
		}

		#endregion

		#region IWikiPageState Methods

		public void Initialize( int pageID )
		{
			PageID = pageID;
			SiteFound = true;
			PageFound = true;
			IsInitialized = true;
		}

		public void InitializeSiteNotFound()
		{
			SiteFound = false;
			PageFound = false;
			IsInitialized = true;
		}

		public void InitializePageNotFound()
		{
			SiteFound = true;
			PageFound = false;
			IsInitialized = true;
		}

		public void ChangePageMode( WikiPageMode newMode )
		{
			ViewModel = null;
			PageMode = newMode;
		}

		public void Reset()
		{
			// Only IsInitialized is cleared. The other flags, the mode and the page ID stay as
			// they are until EnsurePageID runs a new lookup.
			IsInitialized = false;
		}

		#endregion
	}
}
