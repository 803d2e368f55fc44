/*
 * Checks that stylesheet links reach the page once per URL, counting a string and a relative Uri
 * with the same text as one URL. Conditional-comment links are written once for each pair of
 * condition and URL. Regex.Matches together with Assert.Single counts how often each tag occurs.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace Garvilor.Dnn.JQuery.Tests
{
    public class PageExtensionsTests
    {
        [Fact]
        public void AddStylesheetLinksEachUrlOnce()
        {
            string html = SiteHost.Get("Default.aspx", page =>
            {
                page.AddStylesheet("/css/site.css");
                // This is the same URL as a relative Uri, and the single match shows it is treated
                // as a duplicate.
                page.AddStylesheet(new Uri("/css/site.css", UriKind.Relative));
                page.AddStylesheet("print.css");
            });

            Assert.Single(Regex.Matches(html, "<link href=\"/css/site.css\" rel=\"stylesheet\" type=\"text/css\" />"));
            Assert.Single(Regex.Matches(html, "<link href=\"print.css\" rel=\"stylesheet\" type=\"text/css\" />"));
            // Assert.Throws wants the exact type, so an empty URL must raise ArgumentNullException
            // itself, not just some ArgumentException.
            Assert.Throws<ArgumentNullException>(() => SiteHost.Get("Default.aspx", page => page.AddStylesheet("")));
        }

        [Fact]
        public void AddConditionalStylesheetLinksOncePerCondition()
        {
            string html = SiteHost.Get("Default.aspx", page =>
            {
                page.AddConditionalStylesheet("IE 7", "ie.css");
                page.AddConditionalStylesheet("IE 7", "ie.css");
                // The same file under another condition gives a second block, so duplicates are
                // keyed on condition and URL together.
                page.AddConditionalStylesheet("IE 8", "ie.css");
            });

            // Inside conditional comments, rel comes before href, unlike the plain links.
            Assert.Single(Regex.Matches(html, Regex.Escape("<!--[if IE 7]><link rel=\"stylesheet\" href=\"ie.css\" type=\"text/css\" /><![endif]-->")));
            Assert.Single(Regex.Matches(html, Regex.Escape("<!--[if IE 8]><link rel=\"stylesheet\" href=\"ie.css\" type=\"text/css\" /><![endif]-->")));
        }
    }
}
