/*
 * Tests parts of the wiki library directly, without the site. WikiPageRequest must split a route
 * path into a folder and a page, and TraceManager must filter trace output by component and level,
 * which a listener captures.
 */
using System.Collections.Generic;
using System.Diagnostics;
using QuaviTix.Common;
using QuaviTix.Wiki;
using Xunit;

namespace QuaviTix.Tests
{
    public class RulesTests
    {
        /// <summary>
        /// A null path or a path ending in "/" gives the page "Default". The full path is the
        /// folder, prefixed with the base path unless the base path is "/".
        /// </summary>
        [Theory]
        [InlineData(null, "/", "Default", "/")]
        [InlineData("Folder/", "/Folder/", "Default", "/Folder/")]
        [InlineData("Page", "/", "Page", "/")]
        [InlineData("Folder/Sub/Page", "/Folder/Sub/", "Page", "/Folder/Sub/")]
        public void WikiPageRequestSplitsRoutePathIntoFolderAndPage(string path, string folder, string page, string fullPath)
        {
            var request = new WikiPageRequest("Site", "/", "user", path, false);

            Assert.Equal(folder, request.RequestedFolder);
            Assert.Equal(page, request.RequestedPage);
            Assert.Equal(fullPath, request.GetFullPath());
            Assert.Equal("/Base" + fullPath, new WikiPageRequest("Site", "/Base", "user", path, false).GetFullPath());
        }

        /// <summary>
        /// Records each WriteLine message and ignores Write. The lock guards the list in case
        /// tracing happens on another thread.
        /// </summary>
        private class ListTraceListener : TraceListener
        {
            public readonly List<string> Lines = new List<string>();
            public override void Write(string message) { }
            public override void WriteLine(string message) { lock (Lines) Lines.Add(message); }
        }

        [Fact]
        public void TraceManagerWritesOnlyEnabledComponentsUpToTheLevel()
        {
            var listener = new ListTraceListener();
            // Trace.Listeners is process-wide, so the listener is removed in finally, even when a
            // call throws.
            Trace.Listeners.Add(listener);
            try
            {
                TraceManager.WriteFormat(TraceComponent.Controller, TraceLevel.Info, "controller {0}", "info");
                TraceManager.WriteFormat(TraceComponent.UrlManager, TraceLevel.Error, "url manager {0}", "error");
                TraceManager.WriteFormat(TraceComponent.Controller, TraceLevel.Verbose, "controller {0}", "verbose");
                TraceManager.BeginMethod(TraceComponent.Controller, "TracedMethod");
                TraceManager.WriteFormat(TraceComponent.Display, TraceLevel.Error, "display {0}", "error");
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }

            // These assertions hold only if the test configuration traces Controller up to Info,
            // traces UrlManager at Error, and writes nothing for Display at Error. BeginMethod
            // output must also fall below that Controller level.
            Assert.Contains(listener.Lines, l => l.Contains("controller info"));
            Assert.Contains(listener.Lines, l => l.Contains("url manager error"));
            Assert.DoesNotContain(listener.Lines, l => l.Contains("controller verbose") || l.Contains("TracedMethod") || l.Contains("display"));
        }
    }
}
