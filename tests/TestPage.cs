using System;
using System.Web;
using System.Web.UI;

namespace Garvilor.Dnn.JQuery.Tests
{
    /// <summary>
    /// The base of the test site's pages: at Load it runs the hook that the test handed in.
    /// </summary>
    public class TestPage : Page
    {
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            var request = (TestRequest)((IServiceProvider)Context).GetService(typeof(HttpWorkerRequest));
            try
            {
                if (null != request.OnLoad)
                    request.OnLoad(this);
            }
            catch (Exception ex)
            {
                request.Error = ex;
            }
        }
    }
}
