/*
 * Event data carrying the wiki view model to save; the model is set once in the constructor.
 */
using System;
using QuaviTix.Wiki.ViewModels;

namespace QuaviTix.Wiki
{
    internal class SaveViewModelEventArgs : EventArgs
    {
        public IWikiViewModel ViewModel { get; private set; }

        public SaveViewModelEventArgs(IWikiViewModel viewModel)
        {
            this.ViewModel = viewModel;
        }
    }
}
