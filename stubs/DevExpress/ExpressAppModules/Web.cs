// Stand-in for DevExpress.ExpressApp.Web (+ .Editors, .Editors.ASPx, .SystemModule): only what NorneVio calls (the program only checks for a web application and sends files).
using System;
using System.IO;
using System.Web;

namespace DevExpress.ExpressApp.Web
{
    /// <summary>The ASP.NET application kind; NorneVio only tests whether it runs in one.</summary>
    public class WebApplication : DevExpress.ExpressApp.XafApplication
    {
        public WebApplication()
        {
        }
    }
}

namespace DevExpress.ExpressApp.Web.Editors
{
    /// <summary>Marker: the namespace is imported by the program but none of its types are used.</summary>
    public static class NamespaceMarker
    {
    }
}

namespace DevExpress.ExpressApp.Web.Editors.ASPx
{
    /// <summary>Marker: the namespace is imported by the program but none of its types are used.</summary>
    public static class NamespaceMarker
    {
    }
}

namespace DevExpress.ExpressApp.Web.SystemModule
{
    public static class ResponseWriter
    {
        /// <summary>Sends the stream as a file download when a web request is being served; otherwise does nothing.</summary>
        public static void WriteFileToResponse(Stream stream, string fileName)
        {
            HttpContext context = HttpContext.Current;
            if (context == null || stream == null)
            {
                return;
            }
            HttpResponse response = context.Response;
            response.Clear();
            response.ContentType = "application/octet-stream";
            response.AddHeader("Content-Disposition", "attachment; filename=\"" + (fileName ?? "file") + "\"");
            stream.CopyTo(response.OutputStream);
            response.Flush();
        }
    }
}
