using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Xunit;

public class ProductTests
{
    [Fact]
    public async Task ServerProductsReachTheDetectorAndAnOlderInstallHasAnUpdate()
    {
        await using WebApplication server = await StandIn.StartAsync();
        StandIn.ResetProducts();
        // The version 1.0.0 is older than the 1.2.0 the server offers, and that gap is what makes
        // HasUpdate true below.
        ProductDetector.RegisterProduct(ConfigKeys.ProductName, "1.0.0", StandIn.NewFolder());

        // The fetched items are merged into the registered entry with the same name, which is why
        // GetProduct then sees the server's version, links and changelog.
        ProductDetector.UpdateProducts(await ApiClient.FetchItemsAsync());

        ProductDetector.InstalledProduct product = ProductDetector.GetProduct(ConfigKeys.ProductName);
        Assert.Equal("1.2.0", product.LatestVersion);
        Assert.Equal("https://downloads.example.com/sample-aircraft.zip", product.DownloadUrl);
        Assert.Equal("https://downloads.example.com/sample-aircraft/changelog", product.ChangeLogUrl);
        Assert.Equal("1.2.0: first stand-in release", product.ChangeLog);
        Assert.True(product.HasUpdate);
        // The licence check refuses: no activation comes back.
        Assert.Empty(await ApiClient.FetchAuthorizedItemsAsync("token"));
    }

    [Fact]
    public void PackageInstallsIsReadBackAfterARestartAndIsGoneWithItsFolder()
    {
        StandIn.ResetProducts();
        string folder = StandIn.NewFolder();
        string package = Path.Combine(folder, "package.zip");
        // The archive holds only manifest.json, and GetPackageVersion reads package_version from
        // it, giving the 1.1.0 checked below.
        using (ZipArchive archive = ZipFile.Open(package, ZipArchiveMode.Create))
        {
            using StreamWriter writer = new StreamWriter(archive.CreateEntry("manifest.json").Open());
            writer.Write("{\"package_version\": \"1.1.0\"}");
        }

        // An empty non-zip file and a path that does not exist are both rejected, so only a real
        // archive passes IsValidPackage.
        File.WriteAllText(Path.Combine(folder, "package.txt"), "");
        Assert.False(FileOperations.IsValidPackage(Path.Combine(folder, "package.txt")));
        Assert.False(FileOperations.IsValidPackage(Path.Combine(folder, "missing.zip")));
        Assert.True(FileOperations.IsValidPackage(package));

        string destination = Path.Combine(folder, ConfigKeys.ProductFolderName);
        FileOperations.ExtractPackage(package, destination);
        ProductDetector.RegisterProduct("product", FileOperations.GetPackageVersion(package), destination);
        // Reloading from disk before Detect shows that the registration was persisted, as it would
        // be after a restart.
        ProductDetector.LoadProducts();
        ProductDetector.Detect();

        ProductDetector.InstalledProduct product = ProductDetector.GetProduct("product");
        Assert.True(File.Exists(Path.Combine(destination, "manifest.json")));
        Assert.True(product.IsInstalled);
        Assert.Equal("1.1.0", product.InstalledVersion);
        Assert.Equal(destination, product.GetDirectory());

        // The same product object is asserted after the folder is gone, so Detect must update
        // existing entries in place rather than replace them.
        Directory.Delete(destination, true);
        ProductDetector.Detect();
        Assert.False(product.IsInstalled);
    }

    [Fact]
    public async Task CoreFilesGoIntoAnInstalledProductsFolderOnly()
    {
        StandIn.ResetProducts();
        // The core files come from CoreFiles/bin under the base directory, and InstallModule
        // copies them into the product folder's own bin.
        string coreFiles = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "CoreFiles", "bin");
        Directory.CreateDirectory(coreFiles);
        File.WriteAllText(Path.Combine(coreFiles, "core.dll"), "core");
        string folder = StandIn.NewFolder();
        ProductDetector.RegisterProduct("product", "1.0.0", folder);
        // This product points at a folder that does not exist, so installing into it must fail.
        ProductDetector.RegisterProduct("moved", "1.0.0", Path.Combine(folder, "missing"));

        Assert.True(await FileOperations.InstallModule("product"));
        Assert.Equal("core", File.ReadAllText(Path.Combine(folder, "bin", "core.dll")));
        Assert.False(ProductDetector.GetProduct("product").IsPending);
        Assert.False(await FileOperations.InstallModule("unknown"));
        Assert.False(await FileOperations.InstallModule("moved"));
        // IsPending stays false both after a successful install and after a failed one.
        Assert.False(ProductDetector.GetProduct("moved").IsPending);
    }
}
