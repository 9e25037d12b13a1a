// Stand-in for the maker's HTTP server, which cannot be had.
using System.Text.Json.Nodes;

public static class StandInServer
{
    public record Credentials(string? First, string? Second);

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        if (builder.Configuration["urls"] is null)
            builder.WebHost.UseUrls("http://127.0.0.1:5187");
        builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
        var app = builder.Build();
        var email = app.Configuration["Email"];
        var password = app.Configuration["Password"];

        app.MapGet("/status", () => Results.Ok(new { Message = "ok" }));

        app.MapPost("/login", async (HttpRequest req) =>
        {
            Credentials? c = null;
            try { c = await req.ReadFromJsonAsync<Credentials>(); } catch { }
            if (c is null)
                return Results.Json(new { Message = "unreadable request" }, statusCode: 401);
            if (email is null || password is null || c.First != email || c.Second != password)
                return Results.Json(new { Message = "wrong email or password" }, statusCode: 401);
            return Results.Ok(new { Token = "license-model-" + Guid.NewGuid().ToString("N") });
        });

        app.MapGet("/products", () => Results.Text(ReadProducts(), "application/json"));

        app.MapGet("/products/{name}", (string name) =>
        {
            var match = JsonNode.Parse(ReadProducts())!.AsArray()
                .FirstOrDefault(p => (string?)p?["AircraftName"] == name);
            return match is null
                ? Results.Json(new { Message = "no such product" }, statusCode: 404)
                : Results.Text(match.ToJsonString(), "application/json");
        });

        // The licence check always refuses: it never grants anything.
        app.MapGet("/activations", () => Results.Text("[]", "application/json"));

        return app;
    }

    static string ReadProducts() =>
        File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "products.json"));
}
