/*
 * A small application for the data-exchange tests (TestApplication: a fresh SQLite file, web-mode
 * messages, views in frames with the controllers that act on them), and new temporary file names.
 */
using System;
using System.IO;
using DevExpress.ExpressApp;
using NorneVio.Tests.Harness;

namespace NorneVio.Tests.DataExchange
{
    public sealed class DataExchangeTestApp : TestApplication
    {
        /// <summary>A new file name in the temporary folder.</summary>
        public static string TempFile(string extension)
        {
            return Path.Combine(Path.GetTempPath(), "nornevio-exchange-" + Guid.NewGuid().ToString("N") + extension);
        }

        /// <summary>Shows the view in a frame with the controller, which activates on it as in the program.</summary>
        public T Show<T>(T controller, View view) where T : Controller
        {
            new Frame(this, TemplateContext.View, controller).SetView(view);
            return controller;
        }
    }
}
