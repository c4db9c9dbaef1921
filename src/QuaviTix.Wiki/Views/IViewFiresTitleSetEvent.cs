namespace QuaviTix.Wiki.Views
{
    /// <summary>
    /// Marks a view that raises the title set event itself
    /// </summary>
    interface IViewFiresTitleSetEvent
    {
    }
}
