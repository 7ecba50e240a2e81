using System.IO;

namespace DiskManagement
{
    /// <summary>
    /// File operations.
    /// </summary>
    public static class FileManager
    {
        /// <summary>
        /// Copies a file into a directory under its own name.
        /// </summary>
        /// <param name="clFile">The file to copy.</param>
        /// <param name="clDirectory">The destination directory.</param>
        /// <param name="boOverwrite">True: a file of the same name is overwritten.</param>
        /// <param name="boCreateDirectory">True: a missing destination directory is created.</param>
        public static void Copy(FileInfo clFile, DirectoryInfo clDirectory, bool boOverwrite, bool boCreateDirectory)
        {
            if (boCreateDirectory && !clDirectory.Exists)
            {
                clDirectory.Create();
            }
            clFile.CopyTo(Path.Combine(clDirectory.FullName, clFile.Name), boOverwrite);
        }

        /// <summary>
        /// Deletes a file.
        /// </summary>
        public static void Delete(FileInfo clFile)
        {
            clFile.Delete();
        }
    }
}
