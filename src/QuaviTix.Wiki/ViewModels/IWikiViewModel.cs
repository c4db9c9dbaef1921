namespace QuaviTix.Wiki.ViewModels
{
    /// <summary>
    /// Marks the model of a view that is kept in the page state between postbacks
    /// </summary>
    public interface IWikiViewModel
    {
    }
}
