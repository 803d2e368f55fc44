using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;

namespace Garvilor.Dnn.JQuery
{
    /// <summary>
    /// Provides methods for registering the jQuery library on an HTML page.
    /// </summary>
    public static class JQuery
    {

        /// <summary>
        /// Gets the version of the jQuery library being distributed.
        /// </summary>
        private const string JQueryVersion = "1.4.2";
        /// <summary>
        /// Registers the jQuery library with the specified <see cref="System.Web.UI.Page" /> instance.
        /// </summary>
        /// <param name="page">The <see cref="System.Web.UI.Page" /> instance with which to register the jQuery library.</param>
        /// <exception cref="System.ArgumentNullException">The specified <see cref="System.Web.UI.Page" /> instance is a null reference (Nothing in Visual Basic).</exception>
        public static void RegisterJQuery(this Page page)
        {
            if (null == page) throw new ArgumentNullException("page");
            // The include is keyed by type and version, so repeated calls on one page emit the
            // script tag once.
            page.ClientScript.RegisterClientScriptInclude(typeof(JQuery), "jquery-" + JQueryVersion, VirtualPathUtility.ToAbsolute("~/DesktopModules/Garvilor.JQuery/js/jquery-" + JQueryVersion + ".min.js"));
            // Registered after the include so that, rendered in registration order, noConflict
            // runs once the library has loaded and hands $ back to any other library on the page.
            page.ClientScript.RegisterClientScriptBlock(typeof(JQuery), "jQuery.noConflict", "jQuery.noConflict();", true);
        }

        /// <summary>
        /// Gets the key with which to store the jQuery document ready blocks associated with the request in the <see cref="System.Web.UI.Page.Items" /> dictionary.
        /// </summary>
        private static readonly string RegisteredOnDocumentReadyBlocksKey = typeof(JQuery).FullName + "$RegisteredOnDocumentReadyBlocks";
        /// <summary>
        /// Returns the List of jQuery document ready blocks associated with the specified <see cref="System.Web.UI.Page" /> by retrieving the List from Page.Items or, if the List does not exist, an empty List.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">The specified <see cref="System.Web.UI.Page" /> instance is a null reference (Nothing in Visual Basic).</exception>
        private static List<string> GetRegisteredJQueryOnDocumentReadyBlocks(this Page page)
        {
            if (null == page) throw new ArgumentNullException("page");
            // Page.Items lives for one request, so queued blocks never leak between requests or
            // pages.
            List<string> onDocumentReadyBlocks = page.Items[RegisteredOnDocumentReadyBlocksKey] as List<string>;
            if (null == onDocumentReadyBlocks)
            {
                onDocumentReadyBlocks = new List<string>();
                page.Items[RegisteredOnDocumentReadyBlocksKey] = onDocumentReadyBlocks;
            }

            return onDocumentReadyBlocks;
        }

        /// <summary>
        /// Queues a script to run when the document is ready.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">The specified <see cref="System.Web.UI.Page" /> instance is a null reference (Nothing in Visual Basic).</exception>
        public static void RegisterJQueryOnDocumentReadyBlock(this Page page, string script)
        {
            if (null == page) throw new ArgumentNullException("page");
            // Null or empty snippets are dropped without error.
            if (string.IsNullOrEmpty(script)) return;

            List<string> onDocumentReadyBlocks = page.GetRegisteredJQueryOnDocumentReadyBlocks();
            onDocumentReadyBlocks.Add(script);
            // This subscribes once per call, so the handler may run several times; only the first
            // registration under the fixed key takes effect, and it already holds every block
            // queued by then.
            page.PreRenderComplete += new EventHandler(page_PreRenderComplete);
        }

        /// <summary>
        /// Gets the fully-qualified jQuery selector for the specified <see cref="System.Web.UI.Control" /> instance.
        /// </summary>
        /// <param name="control">The <see cref="System.Web.UI.Control" /> instance for which to get the client-side identifier.</param>
        /// <returns>The fully-qualified jQuery selector for the specified <see cref="System.Web.UI.Control" /> instance.</returns>
        /// <exception cref="System.ArgumentNullException">The specified <see cref="System.Web.UI.Control" /> instance is a null reference (Nothing in Visual Basic).</exception>
        public static string JQueryClientID(this Control control)
        {
            if (null == control) throw new ArgumentNullException("control");
            // Dots in a ClientID would be read as class selectors, so each becomes two backslashes
            // and a dot; inside a JavaScript string literal that yields the single backslash the
            // selector needs. For example, ClientID "a.b" gives "#a\\.b".
            return "#" + control.ClientID.Replace(".", "\\\\.");
        }

        /// <summary>
        /// Provides a handler for the <see cref="System.Web.UI.Page.PreRenderComplete" /> event to query for script blocks, append them, and register 
        /// the client script block to execute after page and window are fully loaded.
        /// </summary>
        /// <param name="sender">The <see cref="System.Object" /> instance on which the method is called.</param>
        /// <param name="e">An <see cref="System.EventArgs" /> instance that contains the event data.</param>
        private static void page_PreRenderComplete(object sender, EventArgs e)
        {
            Page page = (Page)sender;
            List<string> onDocumentReadyBlocks = page.GetRegisteredJQueryOnDocumentReadyBlocks();

            // Only assemble and register the block if one or more blocks are registered.
            if (onDocumentReadyBlocks.Count > 0)
            {
                StringBuilder scriptBuilder = new StringBuilder();
                // The ready callback receives jQuery as $, so snippets may use $ even in
                // no-conflict mode.
                scriptBuilder.Append("jQuery(function($){");
                for (int i = 0; i < onDocumentReadyBlocks.Count; ++i)
                {
                    string script = onDocumentReadyBlocks[i];
                    scriptBuilder.Append(script);
                    // A semicolon is added when missing so adjacent snippets do not merge; "foo()"
                    // becomes "foo();", while "bar(); " is left as is.
                    if (!script.Trim().EndsWith(";"))
                    {
                        scriptBuilder.Append(";");
                    }
                }
                scriptBuilder.Append("});");

                // PreRenderComplete is still before rendering, so the block is registered in time
                // to be emitted.
                page.ClientScript.RegisterClientScriptBlock(typeof(JQuery), "OnDocumentReadyBlocks", scriptBuilder.ToString(), true);
            }
        }
    }
}
