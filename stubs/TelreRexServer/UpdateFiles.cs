// Stand-in for the updater's download host: update.json (its relative addresses made absolute against the request's
// host), the changelog and the installer file, all kept as files in the update folder.
using System;
using System.IO;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace TelreRexServer
{
    public static class UpdateFiles
    {
        public static void MapUpdateFiles(this WebApplication app, string updatePath)
        {
            app.MapGet("/update/update.json", (HttpRequest request) =>
            {
                var baseUri = new Uri($"{request.Scheme}://{request.Host}/update/");
                var config = JsonNode.Parse(File.ReadAllText(Path.Combine(updatePath, "update.json")));
                config["InstallerUrl"] = new Uri(baseUri, (string)config["InstallerUrl"]).ToString();
                config["ChangelogUrl"] = new Uri(baseUri, (string)config["ChangelogUrl"]).ToString();
                return Results.Text(config.ToJsonString(), "application/json");
            });

            app.MapGet("/update/{name}", (string name) =>
            {
                var path = Path.Combine(updatePath, Path.GetFileName(name));
                if (!File.Exists(path))
                    return Results.NotFound();

                return Results.File(path, name.EndsWith(".txt") ? "text/plain; charset=utf-8" : "application/octet-stream");
            });
        }
    }
}
