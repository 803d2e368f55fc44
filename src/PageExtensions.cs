/*
 * Adds stylesheet links to a page's server-side head and keeps each URL from being emitted twice
 * in one request. The string overloads parse the URL into a Uri and pass it to the Uri overloads,
 * which do the work. Plain stylesheets are tracked in a list stored in page.Items. Conditional
 * ones are tracked in a dictionary of URL lists keyed by the condition text, so the same URL can
 * appear once per condition. Both paths append a control to page.Header, so the page needs a head
 * element with runat=server, because Header is null otherwise.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Garvilor.Dnn.JQuery
{
    /// <summary>
    /// Extensions to the <see cref="System.Web.UI.Page" /> class defined to provide auto-includes for client scripts.
    /// </summary>
    public static class PageExtensions
    {
        /// <summary>
        /// Both keys start with this type's full name so that these per-request page.Items entries
        /// do not collide with items from other components.
        /// </summary>
        static readonly string AddedStylesheetsKey = typeof(PageExtensions).FullName + "$AddedStylesheets";
        static readonly string AddedConditionalStylesheetsKey = typeof(PageExtensions).FullName + "$AddedConditionalStylesheets";

        public static void AddStylesheet(this Page page, string url)
        {
            if (null == page)
                throw new ArgumentNullException("page");

            if (string.IsNullOrEmpty(url))
                throw new ArgumentNullException("url");

            // A string that is well formed as a relative or absolute URI, such as "css/site.css",
            // keeps its relative form. Anything else goes to the absolute-only constructor, which
            // throws UriFormatException if it cannot parse the string.
            var uri = Uri.IsWellFormedUriString(url, UriKind.RelativeOrAbsolute) ? new Uri(url, UriKind.RelativeOrAbsolute) : new Uri(url);

            AddStylesheet(page, uri);

        }

        public static void AddStylesheet(this Page page, Uri uri)
        {
            if (null == page)
                throw new ArgumentNullException("page");

            if (null == uri)
                throw new ArgumentNullException("uri");

            // The list lives in page.Items, so it lasts for one request and is created on first
            // use. A value of any other type under this key makes the cast yield null, and a new
            // list replaces it.
            var addedStylesheets = page.Items[AddedStylesheetsKey] as List<string>;
            if (null == addedStylesheets)
            {
                addedStylesheets = new List<string>();
                page.Items[AddedStylesheetsKey] = addedStylesheets;
            }

            // Duplicates are found by an exact, case-sensitive comparison of the Uri text, so two
            // spellings of the same file are both added.
            string uriStr = uri.ToString();
            if (!addedStylesheets.Contains(uriStr))
            {
                addedStylesheets.Add(uriStr);

                HtmlLink styleLink = new HtmlLink();
                styleLink.Href = uriStr;

                styleLink.Attributes.Add("rel", "stylesheet");
                styleLink.Attributes.Add("type", "text/css");
                page.Header.Controls.Add(styleLink);
            }
        }

        public static void AddConditionalStylesheet(this Page page, string condition, string url)
        {
            if (null == page)
                throw new ArgumentNullException("page");

            if (string.IsNullOrEmpty(condition))
                throw new ArgumentNullException("condition");

            if (string.IsNullOrEmpty(url))
                throw new ArgumentNullException("url");

            var uri = Uri.IsWellFormedUriString(url, UriKind.RelativeOrAbsolute) ? new Uri(url, UriKind.RelativeOrAbsolute) : new Uri(url);

            AddConditionalStylesheet(page, condition, uri);

        }

        public static void AddConditionalStylesheet(this Page page, string condition, Uri uri)
        {
            if (null == page)
                throw new ArgumentNullException("page");

            if (string.IsNullOrEmpty(condition))
                throw new ArgumentNullException("condition");

            if (null == uri)
                throw new ArgumentNullException("uri");

            var addedStylesheets = page.Items[AddedConditionalStylesheetsKey] as Dictionary<string, List<string>>;
            if (null == addedStylesheets)
            {
                addedStylesheets = new Dictionary<string, List<string>>();
                page.Items[AddedConditionalStylesheetsKey] = addedStylesheets;
            }

            string uriStr = uri.ToString();

            // A missing or null list for this condition is replaced with an empty one, so each
            // condition keeps its own set of URLs.
            if (!addedStylesheets.ContainsKey(condition) || addedStylesheets[condition] == null)
                addedStylesheets[condition] = new List<string>();

            if (!addedStylesheets[condition].Contains(uriStr))
            {
                addedStylesheets[condition].Add(uriStr);

                Literal link = new Literal();
                // With condition "lt IE 8" and url "ie.css" this writes <!--[if lt IE 8]><link
                // rel="stylesheet" href="ie.css" type="text/css" /><![endif]-->. The condition and
                // the Uri text are inserted as they are.
                link.Text = string.Format(CultureInfo.InvariantCulture, "<!--[if {0}]><link rel=\"stylesheet\" href=\"{1}\" type=\"text/css\" /><![endif]-->", condition, uri);

                page.Header.Controls.Add(link);
            }
        }
    }
}
