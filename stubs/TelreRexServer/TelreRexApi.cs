// Stand-in for the TelreRex REST API (/api/): searches the documents kept as JSON in the data folder
// (filters, point in time, sorts, paging) and serves the user's history and briefcase from there.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace TelreRexServer
{
    public static class TelreRexApi
    {
        private static readonly string[] BriefcaseFields = { "nro", "versionDate", "date", "folderName" };
        private static readonly Comparer<string> Order = Comparer<string>.Create(Compare);
        private static readonly JsonSerializerOptions Plain =
            new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static void MapTelreRex(this WebApplication app, string dataPath)
        {
            app.UseWhen(context => context.Request.Path.StartsWithSegments("/api"), api => api.Use(async (context, next) =>
            {
                context.Response.ContentType = "application/json";
                if (string.IsNullOrEmpty(context.Request.Headers.Authorization))
                {
                    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    await context.Response.WriteAsync("{}");
                    return;
                }

                await next();
            }));

            app.MapPost("/api/documents", async (HttpContext context) =>
            {
                var search = await JsonNode.ParseAsync(context.Request.Body);
                await context.Response.WriteAsync(Search(LoadDocuments(dataPath), search).ToJsonString(Plain));
            });
            app.MapGet("/api/userFolders/synchronize", (HttpContext context) => Briefcase(context, dataPath, null));
            app.MapGet("/api/userFolders/documents/{id}",
                (HttpContext context) => Briefcase(context, dataPath, (string)context.Request.RouteValues["id"]));
        }

        private static JsonObject Search(List<JsonNode> documents, JsonNode search)
        {
            var query = search["query"];
            var fields = (query["fields"]?.AsArray() ?? new JsonArray()).Select(Text).ToList();
            var filters = (query["filters"]?.AsArray() ?? new JsonArray()).ToList();

            // A fragmented document's fragments are objects of their own, searched only when fragmentId is asked for.
            var found = documents.Where(d => (d["fragmentId"] != null) == fields.Contains("fragmentId"));

            // Based on the point in time (now if none is sent), each nro shows only its version in force then:
            // the newest one whose effectiveDate (if any) is not after the pit; unless versions are asked for.
            if ((bool?)search["versionBasedOnPit"] == true && filters.All(f => Text(f["field"]) != "version"))
            {
                var pit = Text(search["pit"])
                    ?? TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.UtcNow, "Europe/Warsaw").ToString("s");
                found = found.GroupBy(d => Text(d["nro"])).SelectMany(versions => versions
                    .Where(d => Compare(Text(d["effectiveDate"]) ?? "", pit) <= 0)
                    .OrderByDescending(d => Text(d["version"]), Order)
                    .Take(1));
            }

            found = found.Where(d => filters.All(f => Matches(d, f)));

            // Stable sorts applied from the last key to the first give the order of all keys.
            foreach (var sort in (query["sorts"]?.AsArray() ?? new JsonArray()).Reverse())
            {
                var field = Text(sort["field"]);
                found = Text(sort["sort"]) == "desc"
                    ? found.OrderByDescending(d => Text(d[field]), Order)
                    : found.OrderBy(d => Text(d[field]), Order);
            }

            var all = found.ToList();
            var page = all.Skip((int?)query["from"] ?? 0).Take((int?)query["size"] ?? 10);

            return new JsonObject
            {
                ["allDocumentCount"] = all.Count,
                ["results"] = new JsonArray(page.Select(d => (JsonNode)Project(d, fields)).ToArray())
            };
        }

        // A filter with no operator asks that the field exists; eq and in match a value anywhere inside the field.
        private static bool Matches(JsonNode document, JsonNode filter)
        {
            var value = document[Text(filter["field"])];

            return value != null
                && (filter["eq"] == null || Contains(value, Text(filter["eq"])))
                && (filter["in"] == null || filter["in"].AsArray().Any(v => Contains(value, Text(v))))
                && (filter["gte"] == null || Compare(Text(value), Text(filter["gte"])) >= 0);
        }

        private static bool Contains(JsonNode value, string wanted)
        {
            return value switch
            {
                JsonArray array => array.Any(v => Contains(v, wanted)),
                JsonObject obj => obj.Any(p => Contains(p.Value, wanted)),
                _ => value != null && Text(value) == wanted
            };
        }

        // Numbers compare as numbers; anything else (dates are yyyy-MM-ddTHH:mm:ss) as text.
        private static int Compare(string a, string b)
        {
            return double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
                && double.TryParse(b, NumberStyles.Float, CultureInfo.InvariantCulture, out var y)
                ? x.CompareTo(y)
                : string.CompareOrdinal(a, b);
        }

        private static string Text(JsonNode node)
        {
            return node is JsonValue value && value.TryGetValue(out string text) ? text : node?.ToJsonString();
        }

        private static JsonObject Project(JsonNode document, IEnumerable<string> fields)
        {
            var result = new JsonObject();
            foreach (var field in fields.Where(f => document[f] != null))
            {
                result[field] = document[field].DeepClone();
            }

            if (fields.Contains("actHistory") && document["actHistory"] == null)
            {
                result["actHistory"] = new JsonArray();
            }

            return result;
        }

        // The briefcase's actualization identifier is the newest date a document was put in it;
        // documents/{id} gives those put in later than id (at most 100).
        private static Task Briefcase(HttpContext context, string dataPath, string since)
        {
            var documents = Load(dataPath, "briefcase.json").AsArray().ToList();
            var changed = since == null
                ? documents
                : documents.Where(d => string.CompareOrdinal(Text(d["date"]), since) > 0).Take(100);
            var reply = new JsonObject
            {
                ["actualizationIdentifier"] = documents.Select(d => Text(d["date"])).Max(StringComparer.Ordinal) ?? "",
                ["documents"] = new JsonArray(changed.Select(d => (JsonNode)Project(d, BriefcaseFields)).ToArray())
            };

            return context.Response.WriteAsync(reply.ToJsonString(Plain));
        }

        // The user's history gives each version of a document the date the user last opened it (userHistory).
        private static List<JsonNode> LoadDocuments(string dataPath)
        {
            var documents = Load(dataPath, "documents.json").AsArray().ToList();
            foreach (var entry in Load(dataPath, "history.json").AsArray())
            {
                foreach (var document in documents.Where(d => Text(d["nro"]) == Text(entry["nro"]) && d["fragmentId"] == null))
                {
                    document["userHistory"] = entry["userHistory"].DeepClone();
                }
            }

            return documents;
        }

        private static JsonNode Load(string dataPath, string name)
        {
            return JsonNode.Parse(File.ReadAllText(Path.Combine(dataPath, name)));
        }
    }
}
