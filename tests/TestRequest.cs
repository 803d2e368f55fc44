/*
 * A SimpleWorkerRequest that sends an optional form string as a urlencoded POST body, or makes a
 * plain GET without one. It carries the hook that TestPage runs at Load and keeps any exception
 * the hook threw. It signals Done at the end of the request, so SiteHost.Process can wait and then
 * read the output.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;

namespace Garvilor.Dnn.JQuery.Tests
{
    /// <summary>
    /// A GET, or with a form a POST, that carries the page's onLoad hook and signals its end.
    /// </summary>
    public class TestRequest : SimpleWorkerRequest
    {
        /// <summary>
        /// Holds the UTF-8 bytes of the form; null means the request is a GET.
        /// </summary>
        readonly byte[] form;

        /// <summary>
        /// A manual-reset event stays set once set. Process waits on it for up to two minutes.
        /// </summary>
        public readonly ManualResetEvent Done = new ManualResetEvent(false);
        public Action<Page> OnLoad { get; private set; }
        /// <summary>
        /// TestPage sets this when the hook throws, and Process rethrows it.
        /// </summary>
        public Exception Error { get; set; }

        public TestRequest(string page, string form, TextWriter output, Action<Page> onLoad)
            : base(page, null, output)
        {
            this.form = null == form ? null : Encoding.UTF8.GetBytes(form);
            OnLoad = onLoad;
        }

        public override string GetHttpVerbName()
        {
            return null == form ? "GET" : "POST";
        }

        public override string GetKnownRequestHeader(int index)
        {
            // The form is read as fields only when this content type is supplied.
            if (null != form && index == HeaderContentType)
                return "application/x-www-form-urlencoded";
            // The length is the byte count of the encoded form, written in invariant culture.
            if (null != form && index == HeaderContentLength)
                return form.Length.ToString(CultureInfo.InvariantCulture);
            return base.GetKnownRequestHeader(index);
        }

        public override byte[] GetPreloadedEntityBody()
        {
            // The whole body is handed over at once, and it is null for a GET.
            return form;
        }

        public override bool IsEntireEntityBodyIsPreloaded()
        {
            // Reporting the body as fully preloaded means the runtime reads no further body bytes.
            return true;
        }

        public override void EndOfRequest()
        {
            base.EndOfRequest();
            // Done is set after the base call, so the wait in Process ends only once the request
            // has finished.
            Done.Set();
        }
    }
}
