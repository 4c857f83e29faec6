/*
 * Wraps the application's isolated storage for small settings files. Save writes the whole
 * contents of a MemoryStream to a file, and load reads a file into a new MemoryStream. IsFileExist
 * checks for a file and DeleteFile removes it. Each call fetches the user store again.
 */
using System.IO.IsolatedStorage;
using System.IO;

namespace halmavs2015
{
    static class FileSystemUtils
    {
        /// <summary>
        /// Prefix that IsFileExist and DeleteFile join to file names. While it is empty,
        /// Path.Combine returns the name unchanged, which matches the bare names Save and load use.
        /// </summary>
        public static string Folder { get; private set; } = @"";
        /// <summary>
        /// CreateFile replaces any existing file. ms is rewound so the whole buffer is written
        /// whatever position the caller left.
        /// </summary>
        public static void Save(MemoryStream ms, string fn)
        {
            IsolatedStorageFile gameRecordStorage
                = IsolatedStorageFile.GetUserStoreForApplication();
            using (IsolatedStorageFileStream stream = gameRecordStorage.CreateFile(fn))
            {
                ms.Position = 0;
                stream.Position = 0;
                ms.CopyTo(stream);
                stream.Flush();
            }
        }
        /// <summary>
        /// FileMode.Open throws if the file is absent, so callers check IsFileExist first. The
        /// returned stream is positioned at its end.
        /// </summary>
        public static MemoryStream load(string fn)
        {
            IsolatedStorageFile gameRecordStorage = IsolatedStorageFile.GetUserStoreForApplication();
            MemoryStream ms = new MemoryStream();
            using (FileStream fsStreamRead = gameRecordStorage.OpenFile(fn, FileMode.Open))
            {
                fsStreamRead.CopyTo(ms);
            }
            return ms;
        }
        public static bool IsFileExist(string fn)
        {
            IsolatedStorageFile gameRecordStorage = IsolatedStorageFile.GetUserStoreForApplication();
            return gameRecordStorage.FileExists(Path.Combine(Folder, fn));
        }
        public static void DeleteFile(string fn)
        {
            IsolatedStorageFile gameRecordStorage = IsolatedStorageFile.GetUserStoreForApplication();
            if (gameRecordStorage.FileExists(Path.Combine(Folder, fn)))
                gameRecordStorage.DeleteFile(Path.Combine(Folder, fn));
        }
    }
}
