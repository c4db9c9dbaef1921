/*
 * Event data carrying a page title. A null title throws ArgumentNullException, while an empty
 * title is accepted.
 */
using System;

namespace QuaviTix.Wiki
{
    public class TitleSetEventArgs : EventArgs
    {
        public string Title { get; private set; }

        public TitleSetEventArgs(string title)
        {
            if (title == null)
            {
                throw new ArgumentNullException("title");
            }

            this.Title = title;
        }
    }
}
