using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;

namespace Garvilor.Dnn.JQuery.Tests
{
    /// <summary>
    /// Runs the test site's pages through the ASP.NET runtime in the site's own application
    /// domain, and hands back what a page wrote, or what its onLoad hook threw.
    /// </summary>
    public class SiteHost : MarshalByRefObject
    {
        static readonly Lazy<SiteHost> Site = new Lazy<SiteHost>(() => (SiteHost)ApplicationHost.CreateApplicationHost(
            typeof(SiteHost), "/", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."))));

        public static string Get(string page, Action<Page> onLoad = null)
        {
            return Site.Value.Process(page, null, onLoad);
        }

        public static string Post(string page, string form, Action<Page> onLoad = null)
        {
            return Site.Value.Process(page, form, onLoad);
        }

        public string Process(string page, string form, Action<Page> onLoad)
        {
            using (var output = new StringWriter())
            {
                var request = new TestRequest(page, form, output, onLoad);
                HttpRuntime.ProcessRequest(request);
                if (!request.Done.WaitOne(TimeSpan.FromMinutes(2)))
                    throw new TimeoutException(page);
                if (null != request.Error)
                    throw request.Error;
                return output.ToString();
            }
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
