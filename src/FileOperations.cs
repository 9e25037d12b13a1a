/*
 * Installs product files in two ways. InstallUpdate extracts a .zip package into a configured or
 * chosen folder and registers its version with ProductDetector. InstallModule copies the CoreFiles
 * folder beside the program into an already detected product's folder. LoadInstallDirectory should
 * run first: until it does, _installDirectory is null and _useDefaultDirectory is false, so
 * InstallUpdate asks for a folder. Both installers do their file work through Task.Run, and for
 * the failures they catch they log and return false.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using System.Windows;
using System.IO.Compression;

public static partial class FileOperations
{
    private static string _installDirectory;
    private static bool _useDefaultDirectory;

    /// <summary>
    /// Returns false without clearing the pending mark when the product is unknown or the copy
    /// fails. It clears the mark both when the folder is missing and on success.
    /// </summary>
    public static async Task<bool> InstallModule(string moduleName)
    {
        ProductDetector.InstalledProduct product = ProductDetector.GetProduct(moduleName);
        if (product == null)
        {
            Logger.LogError("未检测到模块 " + moduleName + ",跳过安装", "FileOperations", 82, "I:\\Code\\EFB-Interface-Server\\client\\update.cs");
            return false;
        }
        string directory = product.GetDirectory();
        if (!FileSystemHelper.DirectoryExists(directory))
        {
            Logger.LogError("模块目录不存在,无法安装模块:\n" + moduleName + "\n请检查程序是否安装完整!", "FileOperations", 90, "I:\\Code\\EFB-Interface-Server\\client\\update.cs");
            ProductDetector.ClearPending(moduleName);
            return false;
        }
        try
        {
            // Task.Run waits for the task the delegate returns, so an exception from the copy
            // surfaces at this await and is caught below.
            await Task.Run(() => InstallCoreFilesAsync(directory));
        }
        catch (Exception ex)
        {
            Logger.LogError("安装核心文件失败:" + ex.Message, "FileOperations", 102, "I:\\Code\\EFB-Interface-Server\\client\\update.cs");
            return false;
        }
        ProductDetector.ClearPending(moduleName);
        return true;
    }

    public static async Task<bool> InstallUpdate(string sourceFile, string productName)
    {
        string destinationDirectory = _installDirectory;
        if (!_useDefaultDirectory)
        {
            // OpenFileDialog cannot pick folders, so it is made to accept the made-up name
            // "folder" without checking that the file exists. The folder is the directory part of
            // the result: "D:\\Games\\folder" gives "D:\\Games". Cancelling returns false before
            // anything is installed.
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = "选择安装目录";
            dialog.Filter = "文件夹|*.folder";
            dialog.ValidateNames = false;
            dialog.CheckFileExists = false;
            dialog.CheckPathExists = true;
            dialog.FileName = "folder";
            if (dialog.ShowDialog().GetValueOrDefault())
            {
                destinationDirectory = Path.GetDirectoryName(dialog.FileName);
            }
            else
            {
                return false;
            }
        }
        // Only the product named in ConfigKeys.ProductName gets its own subfolder. Any other
        // product extracts straight into the chosen folder.
        if (productName == ConfigKeys.ProductName)
        {
            // The folder name is joined with a separator, so "C:\\X" with the folder name "M" gives
            // "C:\\X\\M".
            destinationDirectory = Path.Combine(destinationDirectory, ConfigKeys.ProductFolderName);
        }
        // The package check runs after the folder choice, so a missing or non-zip file is only
        // reported once a folder has been picked.
        if (!IsValidPackage(sourceFile))
        {
            Logger.LogError("安装文件不存在或类型不正确，请重新安装!", "FileOperations", 55, "I:\\Code\\EFB-Interface-Server\\client\\FileOperations.cs");
            return false;
        }
        try
        {
            Logger.LogInfo("正在安装更新，目录:" + sourceFile + ",目标目录:" + destinationDirectory, "FileOperations", 61, "I:\\Code\\EFB-Interface-Server\\client\\FileOperations.cs");
            await Task.Run(() => ExtractPackage(sourceFile, destinationDirectory));
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "安装失败", MessageBoxButton.OK);
            Logger.LogError("下载或解压模块失败:" + ex.Message, "FileOperations", 67, "I:\\Code\\EFB-Interface-Server\\client\\FileOperations.cs");
            return false;
        }
        // Registration happens only after extraction succeeded. GetPackageVersion reopens the
        // package and may return null, which is passed on as it is.
        ProductDetector.RegisterProduct(productName, GetPackageVersion(sourceFile), destinationDirectory);
        Logger.LogInfo("模块:" + productName + "，已升级至最新版本", "FileOperations", 72, "I:\\Code\\EFB-Interface-Server\\client\\FileOperations.cs");
        return true;
    }

    /// <summary>
    /// Takes the install directory from the settings; it is used without asking when that folder
    /// exists.
    /// </summary>
    public static void LoadInstallDirectory()
    {
        // Reads the value AppPaths.LoadSettings stored, so that method has to have run first for a
        // configured folder to be used.
        _installDirectory = AppPaths.GetInstallDirectory();
        _useDefaultDirectory = FileSystemHelper.DirectoryExists(_installDirectory);
    }

    /// <summary>A package is a .zip file that exists.</summary>
    public static bool IsValidPackage(string filePath)
    {
        // The extension test ignores case, so "A.ZIP" passes. A directory named "x.zip" fails,
        // because File.Exists is false for directories.
        return File.Exists(filePath) && string.Equals(Path.GetExtension(filePath), ".zip", StringComparison.OrdinalIgnoreCase);
    }

    public static void ExtractPackage(string sourceFile, string destinationDirectory)
    {
        // The true flag overwrites files already present in the destination instead of throwing.
        // The destination folder is created if it is missing.
        ZipFile.ExtractToDirectory(sourceFile, destinationDirectory, true);
    }

    /// <summary>
    /// The version in the package's manifest.json, field package_version; null when there is none.
    /// </summary>
    public static string GetPackageVersion(string filePath)
    {
        using ZipArchive archive = ZipFile.OpenRead(filePath);
        ZipArchiveEntry manifest = null;
        foreach (ZipArchiveEntry entry in archive.Entries)
        {
            // The name match is exact and case-sensitive. Of several manifests, the one with the
            // shortest full path wins, for example "app/manifest.json" (17 characters) over
            // "app/lib/manifest.json" (21). On equal length the first stays, because the test is
            // strict.
            if (entry.Name == "manifest.json" && (manifest == null || entry.FullName.Length < manifest.FullName.Length))
            {
                manifest = entry;
            }
        }

        if (manifest == null)
        {
            return null;
        }

        using Stream stream = manifest.Open();
        using JsonDocument document = JsonDocument.Parse(stream);
        // Also returns null when the root has no package_version property.
        return document.RootElement.TryGetProperty("package_version", out JsonElement version) ? version.GetString() : null;
    }

    /// <summary>
    /// Copies the core files that ship in the CoreFiles folder beside the program into the product's
    /// folder, overwriting older ones.
    /// </summary>
    public static Task InstallCoreFilesAsync(string directory)
    {
        string coreDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CoreFiles");
        // AllDirectories includes subfolders, and the relative path keeps the layout:
        // CoreFiles\\bin\\a.dll goes to directory\\bin\\a.dll. CreateDirectory makes any missing
        // folders before the copy.
        foreach (string file in Directory.GetFiles(coreDirectory, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(directory, Path.GetRelativePath(coreDirectory, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target, true);
        }

        // All the work above is synchronous, so the returned task is already complete.
        return Task.CompletedTask;
    }
}
