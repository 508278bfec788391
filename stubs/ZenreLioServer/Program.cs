// Stand-in for the ZenreLio attendance API: the seven /Api/Attend resources that the provider calls,
// served from the JSON data file given as --data. Device bindings and swipes are kept in memory.
using System.Collections.Concurrent;
using System.Text.Json.Nodes;

ZenreLioServer.Build(args).Run();

public static class ZenreLioServer
{
    public static WebApplication Build(string[] args)
    {
        WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
        JsonNode data = JsonNode.Parse(File.ReadAllText(builder.Configuration["data"]));
        ConcurrentDictionary<string, JsonNode> bindings = new ConcurrentDictionary<string, JsonNode>();
        ConcurrentQueue<string> swipes = new ConcurrentQueue<string>();
        WebApplication app = builder.Build();

        IResult Reply(object value, int nums, string msg) => Results.Json(new { code = "200", msg, data = value, nums });
        IResult Fail(string code, string msg) => Results.Json(new { code, msg }, statusCode: 400);
        JsonNode School(string schoolId) => data["schools"].AsArray().FirstOrDefault(s => (string)s["schoolId"] == schoolId);
        List<JsonNode> Members(JsonNode school) => school["members"].AsArray().Where(m => (string)m["change"] != "delete").ToList();
        JsonObject Master(JsonNode school) => new JsonObject { ["schoolId"] = (string)school["schoolId"], ["name"] = (string)school["name"], ["logo"] = (string)school["logo"], ["count"] = Members(school).Count };

        app.Use(async (context, next) =>
        {
            if (context.Request.Query["appKey"] != (string)data["appKey"] || context.Request.Query["appSecret"] != (string)data["appSecret"])
                await Fail("401", "wrong appKey or appSecret").ExecuteAsync(context);
            else
                await next();
        });

        // Each resource reads its form and answers from the school that the form names.
        void Map(string resource, Func<IFormCollection, IResult> handle)
            => app.MapPost("/Api/Attend/" + resource, async (HttpRequest request) => handle(await request.ReadFormAsync()));

        Map("bindingSchool", form =>
        {
            JsonNode school = School(form["schoolId"]);
            if (school == null)
                return Fail("404", $"school {form["schoolId"]} not found");
            bindings[form["deviceId"]] = school;
            return Reply(null, 0, "bound");
        });
        Map("getAllSchoolMemberInfo", form =>
        {
            if (!bindings.TryGetValue(form["deviceId"], out JsonNode school))
                return Fail("404", $"device {form["deviceId"]} not bound");
            List<JsonNode> members = Members(school);
            return Reply(new { schoolmaster = Master(school), member = members }, members.Count, "ok");
        });
        Map("updateAllSchoolMemberInfo", form =>
        {
            if (!bindings.TryGetValue(form["deviceId"], out JsonNode school))
                return Fail("404", $"device {form["deviceId"]} not bound");
            long from = long.Parse(form["lastUpdateTime"]), to = long.Parse(form["thisUpdateTime"]);
            List<JsonNode> Changed(string change) => school["members"].AsArray()
                .Where(m => (string)m["change"] == change && (long)m["changedAt"] > from && (long)m["changedAt"] <= to).ToList();
            var changes = new { schoolmaster = Master(school), add = Changed("add"), update = Changed("update"), delete = Changed("delete") };
            return Reply(changes, changes.add.Count + changes.update.Count + changes.delete.Count, "ok");
        });
        Map("uploadPhoto", form =>
        {
            JsonNode school = School(form["schoolId"]);
            IFormFile photo = form.Files["Photo"];
            if (school == null)
                return Fail("404", $"school {form["schoolId"]} not found");
            if (!Members(school).Any(m => (string)m["cardId"] == form["cardId"]))
                return Fail("404", $"card {form["cardId"]} is no member's");
            if (photo == null || photo.Length == 0)
                return Fail("400", "no photo");
            string swipe = $"school {form["schoolId"]}, device {form["deviceId"]}, card {form["cardId"]}, time {DateTimeOffset.FromUnixTimeSeconds(long.Parse(form["time"])):u}, photo {photo.Length} bytes";
            swipes.Enqueue(swipe);
            Console.WriteLine("swipe: " + swipe);
            return Reply(null, swipes.Count, "uploaded");
        });
        Map("getSchoolInfo", form => School(form["schoolId"]) is JsonNode school ? Reply(school["setting"], 1, "ok") : Fail("404", $"school {form["schoolId"]} not found"));
        Map("getSchoolName", form => School(form["schoolId"]) is JsonNode school ? Reply(Master(school), 1, "ok") : Fail("404", $"school {form["schoolId"]} not found"));
        Map("getSingleUserInfo", form => data["schools"].AsArray().SelectMany(Members).FirstOrDefault(m => (string)m["cardId"] == form["cardId"]) is JsonNode member
            ? Reply(member, 1, "ok") : Fail("404", $"card {form["cardId"]} not found"));
        return app;
    }
}
