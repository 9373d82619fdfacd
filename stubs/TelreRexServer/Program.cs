// Stand-in for the TelreRex server host: the TelreRex REST API under /api/, the Borg log-on SOAP service
// and a plain page for the Sytatia platform (LexplatformUrl) at /lexplatform/.
using System;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace TelreRexServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        /// <summary>
        /// Builds the app; args as on the command line, e.g. --urls http://127.0.0.1:5080 and, optionally,
        /// --DataPath DIR (the folder of documents.json, history.json, briefcase.json; default: data beside the assembly).
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var app = WebApplication.CreateBuilder(args).Build();
            var dataPath = app.Configuration["DataPath"] ?? Path.Combine(AppContext.BaseDirectory, "data");

            app.MapTelreRex(dataPath);
            app.MapBorg();
            app.MapGet("/lexplatform/", () => Results.Content("<html><body><h1>Sytatia</h1></body></html>", "text/html"));
            app.MapUpdateFiles(Path.Combine(AppContext.BaseDirectory, "update"));

            return app;
        }
    }
}
