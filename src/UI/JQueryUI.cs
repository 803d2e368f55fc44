/*
 * Registers the jQuery UI script, its CSS themes and its locale scripts on a page, keeping
 * per-request state in page.Items under keys prefixed with this type's name. RegisterJQueryUI
 * registers jQuery first, then the UI script, then a default theme. Themes are added through the
 * stylesheet helpers in PageExtensions, and the first theme registered becomes the default. Locale
 * requests are only recorded when they are made. A PreRenderComplete handler later turns them into
 * script includes, or into one include of the combined locale file when more than ten were
 * requested, and it skips them once all locales are registered.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Web;

using System.Web.UI;
using System.Web.UI.WebControls;

namespace Garvilor.Dnn.JQuery.UI
{
    public static class JQueryUI
    {
        /// <summary>
        /// This version appears in the UI script file name and in the expected theme CSS file name.
        /// </summary>
        const string JQueryUIVersion = "1.7.2";

        const string GlobalLocaleUrl = @"~/DesktopModules/Garvilor.JQuery/js/i18n/jquery-ui-i18n.min.js";
        /// <summary>
        /// {0} is the widget and {1} the locale, so "datepicker" and "fr" give
        /// ~/DesktopModules/Garvilor.JQuery/js/i18n/ui.datepicker-fr.min.js.
        /// </summary>
        const string WidgetLocaleUrlFormat = @"~/DesktopModules/Garvilor.JQuery/js/i18n/ui.{0}-{1}.min.js";

        static readonly string RegisteredThemesKey = typeof(JQueryUI).FullName + "$RegisteredThemes";
        static readonly string DefaultThemeKey = typeof(JQueryUI).FullName + "$DefaultTheme";
        static readonly string RegisteredLocalesKey = typeof(JQueryUI).FullName + "$RegisteredLocales";
        static readonly string AllLocalesRegisteredKey = typeof(JQueryUI).FullName + "$AllLocalesRegistered";

        public static void RegisterJQueryUI(this Page page)
        {
            if (null == page)
                throw new ArgumentNullException("page");

            // Ensure that jquery itself is added
            page.RegisterJQuery();

            // ClientScriptManager ignores a second include with the same type and key, so calling
            // this method more than once emits the script only once.
            page.ClientScript.RegisterClientScriptInclude(typeof(JQueryUI), "jquery-ui-" + JQueryUIVersion, VirtualPathUtility.ToAbsolute(@"~/DesktopModules/Garvilor.JQuery/js/jquery-ui-" + JQueryUIVersion + ".min.js"));

            // Theme registration is first-wins, so this theme becomes the default unless another
            // theme was registered earlier. The call throws if the theme's CSS file is missing on
            // disk.
            page.RegisterJQueryUITheme("smoothness", @"~/DesktopModules/Garvilor.JQuery/css/smoothness/");
        }

        /// <summary>
        /// Creates and stores an empty list on first use, so even a plain lookup leaves an entry in
        /// page.Items.
        /// </summary>
        static List<string> GetRegisteredThemes(this Page page)
        {
            List<string> themes = page.Items[RegisteredThemesKey] as List<string>;
            if (null == themes)
            {
                themes = new List<string>();
                page.Items[RegisteredThemesKey] = themes;
            }
            return themes;
        }

        public static bool IsJQueryUIThemeRegistered(this Page page, string themeName)
        {
            // Names are stored in lowercase, so this check ignores case.
            return page.GetRegisteredThemes().Contains(themeName.ToLowerInvariant());
        }

        public static void RegisterJQueryUITheme(this Page page, string themeName)
        {
            if (null == page)
                throw new ArgumentNullException("page");

            page.RegisterJQueryUITheme(themeName, null);
        }

        public static void RegisterJQueryUITheme(this Page page, string themeName, string themePath)
        {
            page.RegisterJQueryUITheme(themeName, themePath, JQueryUIVersion);
        }

        /// <summary>
        /// A name of "redmond" with no path resolves to
        /// ~/DesktopModules/Garvilor.JQuery.Redmond/jquery-ui-1.7.2.redmond.css. An empty name throws
        /// at builder[0].
        /// </summary>
        public static void RegisterJQueryUITheme(this Page page, string themeName, string themePath, string version)
        {
            if (null == page)
                throw new ArgumentNullException("page");

            themeName = themeName.ToLowerInvariant();

            if (string.IsNullOrEmpty(themePath))
            {
                StringBuilder builder = new StringBuilder(themeName);
                builder[0] = Char.ToUpperInvariant(builder[0]);
                themePath = "~/DesktopModules/Garvilor.JQuery." + builder + "/";
            }

            var registeredThemes = page.GetRegisteredThemes();
            // Only the first registration of a name takes effect. A later call with another path
            // or version for the same name is ignored.
            if (!registeredThemes.Contains(themeName))
            {
                string uiCss = VirtualPathUtility.Combine(themePath, string.Format(CultureInfo.InvariantCulture, @"jquery-ui-{0}.{1}.css", version, themeName));

                // The file is checked on disk before anything is recorded, so a missing theme
                // throws ArgumentException and leaves the page unchanged.
                if (!File.Exists(page.Server.MapPath(uiCss)))
                    throw new ArgumentException("The theme does not exist on the server.", "themeName");

                registeredThemes.Add(themeName);

                page.AddStylesheet(uiCss);
                
                // The first registered theme stays the default until SetDefaultJQueryUITheme picks
                // another.
                if(string.IsNullOrEmpty(page.GetDefaultJQueryUITheme()))
                {
                    page.SetDefaultJQueryUITheme(themeName);
                }
            }
        }

        public static string GetDefaultJQueryUITheme(this Page page)
        {
            if (null == page)
                throw new ArgumentNullException("page");

            // Returns null until a theme has been registered.
            return page.Items[DefaultThemeKey] as string;
        }


        public static void SetDefaultJQueryUITheme(this Page page, string themeName)
        {
            if (null == page)
                throw new ArgumentNullException("page");

            if (string.IsNullOrEmpty(themeName))
                throw new ArgumentNullException("themeName");

            themeName = themeName.ToLowerInvariant();

            // Only a registered theme can become the default, and the name is matched in
            // lowercase.
            if(!page.GetRegisteredThemes().Contains(themeName))
                throw new ArgumentException("The given theme has not been registered.", "themeName");

            page.Items[DefaultThemeKey] = themeName;
        }

        static List<string> GetRegisteredJQueryUILocales(this Page page)
        {
            List<string> locales = page.Items[RegisteredLocalesKey] as List<string>;
            if (null == locales)
            {
                locales = new List<string>();
                page.Items[RegisteredLocalesKey] = locales;
            }
            return locales;
        }
    
        /// <summary>
        /// Manually registers a single specific locale for a given ui widget
        /// client script.
        /// </summary>
        /// <param name="page">Page containing UI widget script.</param>
        /// <param name="widget">UI widget short name.</param>
        /// <param name="locale">Locale short name.</param>
        public static void RegisterJQueryUILocale(this Page page, string widget, string locale)
        {
            if (null == page)
                throw new ArgumentNullException("page");

            if (string.IsNullOrEmpty(widget))
                throw new ArgumentNullException("widget");

            if (string.IsNullOrEmpty(locale))
                throw new ArgumentNullException("locale");

            // The URL is made absolute before the file check, and that absolute URL is also what
            // deduplication compares.
            string localeUrl = VirtualPathUtility.ToAbsolute(string.Format(CultureInfo.InvariantCulture, WidgetLocaleUrlFormat, widget, locale));

            if(!File.Exists(page.Server.MapPath(localeUrl)))
                throw new ArgumentException("The specified locale does not exist for the widget.");

            var registeredLocales = page.GetRegisteredJQueryUILocales();

            if (!registeredLocales.Contains(localeUrl))
            {
                registeredLocales.Add(localeUrl);
                // The handler is attached once per distinct locale, so it can run several times.
                // Repeated runs do no harm, because ClientScriptManager keys each include by its
                // URL and the all-locales flag stops the later runs.
                page.PreRenderComplete += new EventHandler(page_PreRenderComplete);
            }
        }

        /// <summary>
        /// Registers all locales found in the i18n directory of the jquery-ui package.
        /// </summary>
        public static void RegisterAllJQueryUILocales(this Page page)
        {
            if (null == page)
                throw new ArgumentNullException("page");

            page.ClientScript.RegisterClientScriptInclude(typeof(JQueryUI), "AllLocales", VirtualPathUtility.ToAbsolute(GlobalLocaleUrl));
            // This flag lets the PreRenderComplete handler skip the individual locale includes.
            page.Items[AllLocalesRegisteredKey] = true;
        }

        static bool AreAllJQueryUILocalesRegistered(this Page page)
        {
            // Only the presence of the entry is tested, not its value.
            return null != page.Items[AllLocalesRegisteredKey];
        }

        static void page_PreRenderComplete(object sender, EventArgs e)
        {
            Page page = (Page)sender;

            var locales = page.GetRegisteredJQueryUILocales();

            if (locales.Count > 0 && !page.AreAllJQueryUILocalesRegistered())
            {
                // Eleven or more requested locales are replaced by the single combined file. Ten
                // or fewer are included one by one.
                if (locales.Count > 10)
                {
                    page.RegisterAllJQueryUILocales();
                }
                else
                {
                    foreach (var locale in locales)
                    {
                        // The absolute URL serves as both the registration key and the script
                        // path.
                        page.ClientScript.RegisterClientScriptInclude(typeof(JQueryUI), locale, locale);
                    }
                }
            }
        }
    }
}
