using System.IO;
using System.IO.Compression;

namespace ContamBase.nsZip
{
    /// <summary>
    /// Makes zip archives such as an FMU.
    /// </summary>
    public class ZipFile
    {
        /// <summary>Makes an empty archive, in place of any file of that name.</summary>
        public void CreateNewZipFile(string zipPath)
        {
            using (new ZipArchive(File.Create(zipPath), ZipArchiveMode.Create))
            {
            }
        }

        /// <summary>
        /// Adds a file at the root of the archive, or, for a folder, the files in it under their
        /// paths relative to that folder.
        /// </summary>
        public void AddFileToZipFile(string zipPath, string path)
        {
            using (ZipArchive archive = System.IO.Compression.ZipFile.Open(zipPath, ZipArchiveMode.Update))
            {
                if (!Directory.Exists(path))
                {
                    archive.CreateEntryFromFile(path, Path.GetFileName(path));
                    return;
                }
                string folder = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                    archive.CreateEntryFromFile(file, file.Substring(folder.Length + 1).Replace('\\', '/'));
            }
        }
    }
}
