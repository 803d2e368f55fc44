/*
 * Renders Slider.aspx, which holds the sliders "Single" and "Pair", and checks its markup, the
 * queued script, handler-changed settings, posted values and Min/Max coupling. Each slider renders
 * an input plus a div whose id adds "_slider". It also queues a document-ready call that builds
 * the jQuery UI slider and hides the input.
 */
using System;
using Garvilor.Dnn.JQuery.UI;
using Xunit;

namespace Garvilor.Dnn.JQuery.Tests
{
    public class SliderTests
    {
        [Fact]
        public void SliderRendersItsDivAndQueuesItsScript()
        {
            string html = SiteHost.Get("Slider.aspx");

            Assert.Contains("<script src=\"/DesktopModules/Garvilor.JQuery/js/jquery-ui-1.7.2.min.js\"", html);
            // The change handler first copies the value into the input, then runs the page's own
            // code. A range slider writes both values joined by ';'.
            Assert.Contains("jQuery(function($){"
                + "$('#Single_slider').slider({max:50,change:function(event,ui){jQuery('#Single').val(ui.value);changed();},stop:function(event,ui){stopped();},value:20});$('#Single').hide();"
                + "$('#Pair_slider').slider({range:true,change:function(event,ui){jQuery('#Pair').val(ui.values[0] + ';' + ui.values[1]);},values:[10,30]});$('#Pair').hide();});", html);
            // Each slider is wrapped in a div named for its theme: smoothness for Single, redmond
            // for Pair.
            Assert.Matches("<div class=\"jquery-ui-smoothness\">\\s*<input type=\"text\" value=\"20\" name=\"Single\" id=\"Single\"[^>]*/><div id=\"Single_slider\" class=\"knob\" style=\"width:200px;\">\\s*</div>\\s*</div>", html);
            Assert.Matches("<div class=\"jquery-ui-redmond\">\\s*<input type=\"text\" value=\"10;30\" name=\"Pair\" id=\"Pair\" /><div id=\"Pair_slider\">", html);
        }

        [Fact]
        public void HandlersChangeSettingsAndHiddenSlidersQueueNothing()
        {
            string html = SiteHost.Get("Slider.aspx", page =>
            {
                ((Slider)page.FindControl("Single")).ApplyingSettings += (sender, e) => e.Settings["animate"] = true;
                // A hidden slider queues no script and renders no markup, so "Pair" appears
                // nowhere.
                page.FindControl("Pair").Visible = false;
            });

            Assert.Contains("value:20,animate:true});", html);
            Assert.DoesNotContain("Pair", html);
        }

        [Fact]
        public void PostedValuesAreOrderedAndClamped()
        {
            // "%3B" is ';'. Single's -5 is clamped to 0. The pair 200 and -5 is put in order and
            // clamped to 0 and 100.
            string html = SiteHost.Post("Slider.aspx", "__EVENTTARGET=&Single=-5&Pair=200%3B-5", page =>
            {
                var single = (Slider)page.FindControl("Single");
                var pair = (Slider)page.FindControl("Pair");
                page.Response.Write(single.Value + ";" + pair.LowValue + ";" + pair.HighValue + ";");
            });

            Assert.StartsWith("0;0;100;", html);
            // The rendered script starts from the clamped pair.
            Assert.Contains("values:[0,100]", html);
        }

        [Fact]
        public void SettingMinOrMaxMovesTheOtherBound()
        {
            var slider = new Slider { Min = 10 };
            // Lowering Max below Min pulls Min down too: Min 10 then Max 5 leaves both at 5.
            slider.Max = 5;
            Assert.Equal(5, slider.Min);
            Assert.Equal(5, slider.Max);

            // Raising Min past Max pushes Max up to match, so both become 150.
            slider = new Slider { Min = 150 };
            Assert.Equal(150, slider.Min);
            Assert.Equal(150, slider.Max);
        }
    }
}
