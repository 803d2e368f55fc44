/*
 * Checks the jQuery UI helpers. Registering the UI library brings in jQuery before it and the
 * smoothness theme stylesheet. Theme names are lowercased and matched without regard to case, and
 * unknown themes or locales throw. Past ten locales, the per-locale scripts give way to one
 * combined file. The hooks write marker text with Response.Write, so the assertions can read page
 * state from the start of the output.
 */
using System;
using Garvilor.Dnn.JQuery.UI;
using Xunit;

namespace Garvilor.Dnn.JQuery.Tests
{
    public class JQueryUITests
    {
        [Fact]
        public void RegisterJQueryUIAddsJQueryTheLibraryAndSmoothness()
        {
            string html = SiteHost.Get("Default.aspx", page =>
            {
                page.RegisterJQueryUI();
                // This is written during Load, before the page renders its markup, which is why
                // the assertion uses StartsWith.
                page.Response.Write(page.GetDefaultJQueryUITheme() + ";");
            });

            Assert.StartsWith("smoothness;", html);
            int jquery = html.IndexOf("js/jquery-1.4.2.min.js", StringComparison.Ordinal);
            int ui = html.IndexOf("/DesktopModules/Garvilor.JQuery/js/jquery-ui-1.7.2.min.js", StringComparison.Ordinal);
            // The UI script must follow the core library it depends on.
            Assert.True(jquery >= 0 && ui > jquery, html);
            // Unlike the script src values, this href has no leading slash.
            Assert.Contains("<link href=\"DesktopModules/Garvilor.JQuery/css/smoothness/jquery-ui-1.7.2.smoothness.css\" rel=\"stylesheet\" type=\"text/css\" />", html);
        }

        [Fact]
        public void ThemesAreLowercasedResolvedAndDefaulted()
        {
            string html = SiteHost.Get("Default.aspx", page =>
            {
                // The theme is registered before RegisterJQueryUI, and it stays the default. The
                // lookup with "REDMOND" reports True, which shows names are compared without
                // regard to case. Together these give "redmond;True;".
                page.RegisterJQueryUITheme("Redmond");
                page.RegisterJQueryUI();
                page.Response.Write(page.GetDefaultJQueryUITheme() + ";" + page.IsJQueryUIThemeRegistered("REDMOND") + ";");
                // This call does not throw, and an unregistered theme would throw. So
                // RegisterJQueryUI has registered smoothness, which now becomes the default.
                page.SetDefaultJQueryUITheme("Smoothness");
                page.Response.Write(page.GetDefaultJQueryUITheme() + ";");
            });

            Assert.StartsWith("redmond;True;smoothness;", html);
            // Redmond's stylesheet comes from its own module folder, not from the css folder under
            // Garvilor.JQuery.
            Assert.Contains("<link href=\"DesktopModules/Garvilor.JQuery.Redmond/jquery-ui-1.7.2.redmond.css\"", html);
        }

        [Fact]
        public void MissingOrUnregisteredThemesThrow()
        {
            string html = SiteHost.Get("Default.aspx", page =>
            {
                // A failed registration leaves nothing behind: the theme stays unregistered and no
                // default is set, giving "False;True;".
                try { page.RegisterJQueryUITheme("lost"); }
                catch (ArgumentException) { page.Response.Write("threw;"); }
                page.Response.Write(page.IsJQueryUIThemeRegistered("lost") + ";" + (null == page.GetDefaultJQueryUITheme()) + ";");
            });

            Assert.StartsWith("threw;False;True;", html);
            // This runs as its own request. TestPage stores what the hook throws, SiteHost.Process
            // rethrows it, and on this fresh page "redmond" was never registered.
            Assert.Throws<ArgumentException>(() => SiteHost.Get("Default.aspx", page => page.SetDefaultJQueryUITheme("redmond")));
        }

        [Fact]
        public void LocalesAreIncludedWhenTheirFileExists()
        {
            string html = SiteHost.Get("Default.aspx", page => page.RegisterJQueryUILocale("datepicker", "fr"));

            // A single locale gives one widget-and-locale script under js/i18n and no combined
            // file.
            Assert.Contains("<script src=\"/DesktopModules/Garvilor.JQuery/js/i18n/ui.datepicker-fr.min.js\" type=\"text/javascript\"></script>", html);
            Assert.DoesNotContain("jquery-ui-i18n", html);
            // "xx" has no locale file, so registration throws.
            Assert.Throws<ArgumentException>(() => SiteHost.Get("Default.aspx", page => page.RegisterJQueryUILocale("datepicker", "xx")));
        }

        [Fact]
        public void MoreThanTenLocalesGiveTheSingleFile()
        {
            string html = SiteHost.Get("Default.aspx", page =>
            {
                // Eleven locales, one more than ten, switch to the combined i18n file with no
                // per-locale scripts at all.
                foreach (var locale in new[] { "de", "en-GB", "es", "fi", "fr", "it", "ja", "nl", "pl", "pt-BR", "ru" })
                    page.RegisterJQueryUILocale("datepicker", locale);
            });

            Assert.Contains("<script src=\"/DesktopModules/Garvilor.JQuery/js/i18n/jquery-ui-i18n.min.js\" type=\"text/javascript\"></script>", html);
            Assert.DoesNotContain("ui.datepicker-", html);
        }
    }
}
