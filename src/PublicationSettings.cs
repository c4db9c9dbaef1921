using System;

namespace QuaviTix.Data.Wiki
{
    /// <summary>
    /// Describes the publication settings for a WikiPage.
    /// </summary>
    [Serializable()]
    public class PublicationSettings
    {
        /// <summary>
        /// Gets or sets a value indicating whether the page is publishable.
        /// </summary>
        public bool Publishable
        {
            // Settable so the settings view can write the checkbox state back before the model is
            // saved.
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the PublicationSettings class.
        /// </summary>
        /// <param name="publishable">True if the page is publishable, otherwise false.</param>
        public PublicationSettings(bool publishable)
        {
            this.Publishable = publishable;
        }

    }
}
