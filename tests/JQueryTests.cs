/*
 * Checks the jQuery page helpers on pages run by SiteHost: the library include and the noConflict
 * call are written once, document-ready snippets merge into one block, and client IDs have their
 * dots escaped. Each test acts in the page's Load hook, then searches the rendered HTML.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Xunit;

namespace Garvilor.Dnn.JQuery.Tests
{
    public class JQueryTests
    {
        [Fact]
        public void RegisterJQueryIncludesTheLibraryThenNoConflictOnce()
        {
            // Registering twice shows a second call adds nothing.
            string html = SiteHost.Get("Default.aspx", page => { page.RegisterJQuery(); page.RegisterJQuery(); });

            const string include = "<script src=\"/DesktopModules/Garvilor.JQuery/js/jquery-1.4.2.min.js\" type=\"text/javascript\"></script>";
            int at = html.IndexOf(include, StringComparison.Ordinal);
            Assert.True(at >= 0, html);
            // When the first and last index match, the include appears exactly once.
            Assert.Equal(at, html.LastIndexOf(include, StringComparison.Ordinal));
            // noConflict must come after the include, because it calls into the jQuery library
            // that the include loads.
            Assert.True(html.IndexOf("jQuery.noConflict();", StringComparison.Ordinal) > at);
            Assert.Equal(html.IndexOf("jQuery.noConflict();", StringComparison.Ordinal), html.LastIndexOf("jQuery.noConflict();", StringComparison.Ordinal));
            Assert.Throws<ArgumentNullException>(() => JQuery.RegisterJQuery(null));
        }

        [Fact]
        public void DocumentReadySnippetsBecomeOneBlock()
        {
            string html = SiteHost.Get("Default.aspx", page =>
            {
                page.RegisterJQueryOnDocumentReadyBlock("a()");
                // The null and empty snippets add nothing, and a missing semicolon is added: "a()"
                // becomes "a();" while "b(); " is kept as given, which yields "a();b(); ".
                page.RegisterJQueryOnDocumentReadyBlock(null);
                page.RegisterJQueryOnDocumentReadyBlock("");
                page.RegisterJQueryOnDocumentReadyBlock("b(); ");
            });

            Assert.Contains("jQuery(function($){a();b(); });", html);
            Assert.Equal(html.IndexOf("jQuery(function", StringComparison.Ordinal), html.LastIndexOf("jQuery(function", StringComparison.Ordinal));
        }

        [Fact]
        public void JQueryClientIDEscapesDots()
        {
            var control = new Label { ID = "a.b", ClientIDMode = ClientIDMode.Static };

            // Static mode keeps the client ID as "a.b". The expected text is #a\\.b, with a
            // doubled backslash before the dot.
            Assert.Equal("#a\\\\.b", control.JQueryClientID());
        }
    }
}
