/*
 * Keeps a static in-memory list of InstalledProduct entries matched by name and merges three
 * sources into it. LoadProducts replaces the list with the JSON saved at updatePath. Detect sets
 * each entry's installed flag from whether its folder exists, and UpdateProducts adds or fills
 * entries from server UsageRecords. RegisterProduct marks a product installed, writes the whole
 * list back to updatePath and then calls the single subscribed trigger. Detect, UpdateProducts and
 * RegisterProduct recompute HasUpdate through RefreshUpdate. LoadProducts discards the list, so
 * data added earlier is lost if it runs afterwards.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.Json;

#endregion

/// <summary>Keeps track of installed products and their updates.</summary>
public static class ProductDetector
{
    /// <summary>Implementation of update trigger.</summary>
    private static Action<string> updateTrigger;

    /// <summary>List of all installed products.</summary>
    private static List<InstalledProduct> installedProducts = new List<InstalledProduct>();

    /// <summary>Update path.</summary>
    private static readonly string updatePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, StringLookup.GetString(1528222752));

    /// <summary>
    /// This is the shape of one saved entry; only these five values are written to and read from
    /// updatePath, so the server-supplied fields of InstalledProduct are not kept across a reload.
    /// </summary>
    private sealed class ProductInfo
    {
        public string ProductName { get; set; }

        public int ProductID { get; set; }

        public bool IsProductInstalled { get; set; }

        public string ProductInstalledVersion { get; set; }

        public string ProductLocalPath { get; set; }
    }

    public sealed class InstalledProduct
    {
        private string productName;

        private int productId;

        private bool isInstalled;

        private bool hasUpdate;

        private string installedVersion;

        private string latestVersion;

        private string localPath;

        private string downloadUrl;

        private string description;

        private bool isSelected;

        private string status;

        private bool hasAccess;

        private string changeLogUrl;

        private DateTime updateTime;

        private decimal size;

        /// <summary>Set when the product is installed and its core files are still to be copied.</summary>
        private bool isPending;

        public InstalledProduct()
        {
        }

        /// <summary>The product's name, which is also the name it is looked up by.</summary>
        public string ProductName
        {
            get => productName;
            set => productName = value;
        }

        public int ProductId
        {
            get => productId;
            set => productId = value;
        }

        public bool IsInstalled
        {
            get => isInstalled;
            set => isInstalled = value;
        }

        public bool HasUpdate
        {
            get => hasUpdate;
            set => hasUpdate = value;
        }

        public bool HasAccess
        {
            get => hasAccess;
            set => hasAccess = value;
        }

        public string InstalledVersion
        {
            get => installedVersion;
            set => installedVersion = value;
        }

        public string LatestVersion
        {
            get => latestVersion;
            set => latestVersion = value;
        }

        public string DownloadUrl
        {
            get => downloadUrl;
            set => downloadUrl = value;
        }

        public string ChangeLog
        {
            get => description;
            set => description = value;
        }

        public string ChangeLogUrl
        {
            get => changeLogUrl;
            set => changeLogUrl = value;
        }

        public DateTime UpdateTime
        {
            get => updateTime;
            set => updateTime = value;
        }

        public decimal Size
        {
            get => size;
            set => size = value;
        }

        public bool IsPending
        {
            get => isPending;
            set => isPending = value;
        }

        public string GetDirectory() => localPath;

        public void SetDirectory(string directory) => localPath = directory;
    }

    /// <summary>Finds a product by its name, or null.</summary>
    public static InstalledProduct GetProduct(string name)
    {
        // The name match is exact and case-sensitive; with duplicate names, the first entry in
        // list order is returned.
        return installedProducts.Find(product => product.ProductName == name);
    }

    /// <summary>Reads the products recorded in updatePath.</summary>
    public static void LoadProducts()
    {
        // The list is replaced before the file check, so a missing file leaves it empty rather
        // than unchanged.
        installedProducts = new List<InstalledProduct>();
        if (!File.Exists(updatePath))
        {
            return;
        }

        // Entries are appended in file order without a name check, so duplicate names in the file
        // stay duplicated.
        foreach (ProductInfo info in JsonSerializer.Deserialize<List<ProductInfo>>(File.ReadAllText(updatePath)))
        {
            InstalledProduct product = new InstalledProduct
            {
                ProductName = info.ProductName,
                ProductId = info.ProductID,
                IsInstalled = info.IsProductInstalled,
                InstalledVersion = info.ProductInstalledVersion,
            };
            product.SetDirectory(info.ProductLocalPath);
            // HasUpdate is not computed here, so it stays false until Detect or another refresh
            // runs.
            installedProducts.Add(product);
        }
    }

    /// <summary>A recorded product is installed while its folder exists.</summary>
    public static void Detect()
    {
        foreach (InstalledProduct product in installedProducts)
        {
            // Directory.Exists returns false for a null path, so entries that came only from
            // server records read as not installed.
            product.IsInstalled = FileSystemHelper.DirectoryExists(product.GetDirectory());
            // This runs after the installed flag changes, because HasUpdate depends on it.
            RefreshUpdate(product);
        }
    }

    /// <summary>Adds or updates a product for each record from the server.</summary>
    public static void UpdateProducts(List<UsageRecord> records)
    {
        foreach (UsageRecord record in records)
        {
            // Entries are matched on AircraftName, so a record with a new name adds an entry that
            // is not installed.
            InstalledProduct product = GetOrAddProduct(record.AircraftName);
            product.ProductId = record.Id;
            // When ug is null, the previous LatestVersion is kept; for example, uv 1, uw 4 and ux
            // 0 give "1.4.0".
            if (record.ug != null)
            {
                product.LatestVersion = $"{record.ug.uv}.{record.ug.uw}.{record.ug.ux}";
            }

            product.DownloadUrl = record.uo;
            product.ChangeLog = record.Departure;
            product.ChangeLogUrl = record.Arrival;
            product.UpdateTime = record.StartTime;
            product.Size = record.Distance;
            RefreshUpdate(product);
        }
    }

    /// <summary>
    /// Records a product as installed at the given version and folder, with its core files pending,
    /// and saves the record to updatePath.
    /// </summary>
    public static void RegisterProduct(string name, string version, string directory)
    {
        InstalledProduct product = GetOrAddProduct(name);
        product.IsInstalled = true;
        product.InstalledVersion = version;
        product.SetDirectory(directory);
        // IsPending stays true until ClearPending is called with the same name.
        product.IsPending = true;
        RefreshUpdate(product);
        // Every entry, not only this one, is converted and written, so the file mirrors the whole
        // in-memory list.
        List<ProductInfo> records = installedProducts.ConvertAll(item => new ProductInfo
        {
            ProductName = item.ProductName,
            ProductID = item.ProductId,
            IsProductInstalled = item.IsInstalled,
            ProductInstalledVersion = item.InstalledVersion,
            ProductLocalPath = item.GetDirectory(),
        });
        // WriteAllText replaces the file; if it throws, the trigger below is not called, although
        // the in-memory entry has already changed.
        File.WriteAllText(updatePath, JsonSerializer.Serialize(records));
        updateTrigger?.Invoke(name);
    }

    public static void ClearPending(string name)
    {
        InstalledProduct product = GetProduct(name);
        if (product != null)
        {
            product.IsPending = false;
        }
    }

    /// <summary>
    /// Only one trigger is kept, so a new subscription replaces the previous one.
    /// </summary>
    public static void SubscribeProductChanged(Action<string> trigger)
    {
        updateTrigger = trigger;
    }

    /// <summary>
    /// Once the trigger is cleared, later RegisterProduct calls save without notifying anyone.
    /// </summary>
    public static void Stop()
    {
        updateTrigger = null;
    }

    private static InstalledProduct GetOrAddProduct(string name)
    {
        InstalledProduct product = GetProduct(name);
        if (product == null)
        {
            product = new InstalledProduct { ProductName = name };
            installedProducts.Add(product);
        }

        return product;
    }

    /// <summary>An installed product has an update when its version differs from the latest.</summary>
    private static void RefreshUpdate(InstalledProduct product)
    {
        // For example, installed "1.2.0" with latest "1.4.0" gives true, while equal strings, a
        // missing latest version or a product that is not installed give false; the comparison is
        // on text, so "1.4" and "1.4.0" count as different.
        product.HasUpdate = product.IsInstalled && product.LatestVersion != null && product.InstalledVersion != product.LatestVersion;
    }
}
