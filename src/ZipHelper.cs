/*
 * Zip packages of the back office. UnZipDir unpacks an uploaded theme zip into a folder; it refuses the
 * whole zip, writing nothing, when an entry would land outside the folder or is of a file type the
 * host refuses (the rule of FileSystemUtils.xUnzipFile: DNN's Host.FileExtensions, unless the page is
 * a host page). ZipFileDictory packs a package folder, the folder itself at the root of the zip, so
 * that the skin installer can unpack it again.
 */
using System;
using System.IO;
using DotNetNuke.Entities.Portals;
using ICSharpCode.SharpZipLib.Zip;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// 压缩与解压
    /// </summary>
    public class ZipHelper
    {
        /// <summary>
        /// Unpacks the zip into the folder (password: "" for none). A refused zip throws
        /// InvalidDataException, with its text also in message, and leaves the folder as it was
        /// (removed when it is empty)
        /// </summary>
        public void UnZipDir(Stream zip, string destDir, string password, ref string message)
        {
            string root = Path.GetFullPath(destDir);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;

            MemoryStream data = new MemoryStream();
            zip.CopyTo(data);
            data.Position = 0;
            ZipFile file;
            try
            {
                file = new ZipFile(data);
            }
            catch (ZipException exc)
            {
                throw Refuse(root, "Not a zip package: " + exc.Message, ref message);
            }
            using (file)
            {
                if (!string.IsNullOrEmpty(password))
                    file.Password = password;

                // every entry is checked before anything is written
                foreach (ZipEntry entry in file)
                {
                    if (!Path.GetFullPath(Path.Combine(root, entry.Name)).StartsWith(root, StringComparison.OrdinalIgnoreCase))
                        throw Refuse(root, "Invalid entry path in package: " + entry.Name, ref message);
                    if (entry.IsFile && !IsAllowedType(entry.Name))
                        throw Refuse(root, "Refused file type in package: " + entry.Name, ref message);
                }

                foreach (ZipEntry entry in file)
                {
                    string target = Path.GetFullPath(Path.Combine(root, entry.Name));
                    if (entry.IsDirectory)
                    {
                        Directory.CreateDirectory(target);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    using (Stream input = file.GetInputStream(entry))
                    using (FileStream output = File.Create(target))
                    {
                        input.CopyTo(output);
                    }
                }
            }
        }

        private static InvalidDataException Refuse(string root, string text, ref string message)
        {
            message = text;
            DirectoryInfo folder = new DirectoryInfo(root);
            if (folder.Exists && folder.GetFileSystemInfos().Length == 0)
                folder.Delete();
            return new InvalidDataException(text);
        }

        /// <summary>
        /// A file type the portal accepts: one of Host.FileExtensions, or any on a host page
        /// </summary>
        private static bool IsAllowedType(string fileName)
        {
            PortalSettings settings = PortalController.GetCurrentPortalSettings();
            if (settings != null && settings.ActiveTab != null && settings.ActiveTab.ParentId == settings.SuperTabId)
                return true;
            return FileSystemUtils.IsAllowedExtension(Path.GetExtension(fileName).Replace(".", ""));
        }

        /// <summary>
        /// Packs the folder and all below it into a new zip file, under the folder's own name
        /// </summary>
        public void ZipFileDictory(string sourceFolder, string destZipFile)
        {
            DirectoryInfo folder = new DirectoryInfo(sourceFolder);
            string parent = folder.Parent.FullName.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            using (ZipOutputStream output = new ZipOutputStream(File.Create(destZipFile)))
            {
                foreach (DirectoryInfo directory in folder.GetDirectories("*", SearchOption.AllDirectories))
                    output.PutNextEntry(new ZipEntry(EntryName(parent, directory.FullName) + "/"));
                foreach (FileInfo source in folder.GetFiles("*", SearchOption.AllDirectories))
                {
                    output.PutNextEntry(new ZipEntry(EntryName(parent, source.FullName)) { DateTime = source.LastWriteTime });
                    using (FileStream input = source.OpenRead())
                    {
                        input.CopyTo(output);
                    }
                    output.CloseEntry();
                }
            }
        }

        private static string EntryName(string parent, string fullName)
        {
            return fullName.Substring(parent.Length).Replace(Path.DirectorySeparatorChar, '/');
        }
    }
}
