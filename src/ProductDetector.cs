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
    /// Flat per-product data; separate from InstalledProduct, which also tracks updates, selection
    /// and status.
    /// </summary>
    private sealed class ProductInfo
    {
        public string ProductName { get; set; }

        /// <summary>
        /// The ID is a plain int, so an unset value reads as zero.
        /// </summary>
        public int ProductID { get; set; }

        public bool IsProductInstalled { get; set; }

        public string ProductInstalledVersion { get; set; }

        public string ProductLocalPath { get; set; }
    }

    /// <summary>
    /// Per-product state, including installed and latest versions and whether an update is
    /// available.
    /// </summary>
    public sealed class InstalledProduct
    {
        private string productName;

        private int productId;

        private bool isInstalled;

        /// <summary>
        /// This flag is a separate field from the two version strings, so nothing here keeps it in
        /// step with them.
        /// </summary>
        private bool hasUpdate;

        private string installedVersion;

        private string latestVersion;

        private string localPath;

        private string downloadUrl;

        private string description;

        private bool isSelected;

        private string status;

        /// <summary>
        /// The empty constructor leaves every string null and every flag false.
        /// </summary>
        public InstalledProduct()
        {
        }
    }
}
