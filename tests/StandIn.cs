using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Xunit;

// The tests share the program's static state (session, products, settings), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the stand-in server in-process at the base address of the shipped settings.</summary>
internal static class StandIn
{
    public static async Task<WebApplication> StartAsync()
    {
        AppPaths.LoadSettings();
        WebApplication server = StandInServer.Build(new[] { "--urls", ConfigKeys.BaseUrl.TrimEnd('/'), "--Email", "user@example.com", "--Password", "secret", "--Logging:LogLevel:Default", "Warning" });
        await server.StartAsync();
        return server;
    }

    /// <summary>Forgets the recorded products, as a first start does.</summary>
    public static void ResetProducts()
    {
        File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, StringLookup.GetString(1528222752)));
        ProductDetector.LoadProducts();
    }

    public static string NewFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }
}
