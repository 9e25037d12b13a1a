#region

using System.IO;
using System.Threading.Tasks;

#endregion

/// <summary>Utility methods.</summary>
public static class FileSystemHelper
{
    public static bool DirectoryExists(string path)
    {
        return Directory.Exists(path);
    }

    /// <summary>Task to delete all files in a directory.</summary>
    public static async Task DeleteDirectory(string directoryPath, bool recursive)
    {
        // Only IOException is caught and shown; other exceptions, such as access denied, reach the
        // caller.
        try
        {
            if (Directory.Exists(directoryPath))
            {
                // Delete all files
                foreach (string file in Directory.GetFiles(directoryPath))
                {
                    // Files go first because Directory.Delete without a recursive flag fails on a
                    // directory that still has contents.
                    File.Delete(file);
                }

                // Delete all sub directories.
                foreach (string subDirectory in Directory.GetDirectories(directoryPath))
                {
                    // The nested call is awaited, so a failure other than IOException in a
                    // subdirectory reaches the caller too.
                    await DeleteDirectory(subDirectory, recursive);
                }

                // With recursive false, files are removed from the whole tree but every directory
                // is left in place.
                if (recursive)
                {
                    // Delete directory.
                    Directory.Delete(directoryPath);
                }
            }
        }
        catch (IOException ex)
        {
            Logger.DisplayErrorMessage(ex.Message, StringLookup.GetString(1528225110), 124, StringLookup.GetString(1528225224));
        }
    }
}
