/*
 * Provides named lock files in the user's local application data folder so that only one instance
 * of each update or help task runs at a time. Each Create method tries to create its file
 * exclusively and returns the open stream as the lock, or null when it cannot. The caller holds
 * the stream for as long as it owns the lock and passes it to FreeLock to release it.
 */
#region "Using """
using System;
using System.IO;
#endregion

namespace SydaVan.SwiftCleanse.Updates
{
    public static class Locking
    {
        public static String LockFile()
        {
            String lockFile = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), @"cleanseonline.lock");
            return lockFile;
        }

        /// <summary>
        /// FileMode.CreateNew fails when the file already exists. A lock file left behind by a
        /// process that never called FreeLock therefore makes every later call return null until
        /// the file is removed. Every exception, not only an existing file, is turned into null.
        /// </summary>
        public static FileStream CreateLock()
        {
            String lockFile = LockFile();
            try
            {
                FileStream fs = File.Open(lockFile, FileMode.CreateNew, FileAccess.Write, FileShare.None);
                return fs;
            }
            catch
            {
                return null;
            }
        }

        public static String DPSLockFile()
        {
            String lockFile = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), @"dpsonline.lock");
            return lockFile;
        }

        /// <summary>
        /// Follows the same pattern as CreateLock, using the dpsonline.lock path.
        /// </summary>
        public static FileStream CreateDPSLock()
        {
            String lockFile = DPSLockFile();
            try
            {
                FileStream fs = File.Open(lockFile, FileMode.CreateNew, FileAccess.Write, FileShare.None);
                return fs;
            }
            catch
            {
                return null;
            }
        }

        public static String HelpLockFile()
        {
            String lockFile = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), @"cleansehelp.lock");
            return lockFile;
        }

        public static FileStream CreateHelpLock()
        {
            String lockFile = HelpLockFile();
            try
            {
                FileStream fs = File.Open(lockFile, FileMode.CreateNew, FileAccess.Write, FileShare.None);
                return fs;
            }
            catch
            {
                return null;
            }
        }

        public static String SSResourcesLockFile()
        {
            String lockFile = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), @"cleanse_resources.lock");
            return lockFile;
        }

        public static FileStream CreateResourceUpdateLock()
        {
            String lockFile = SSResourcesLockFile();
            try
            {
                FileStream fs = File.Open(lockFile, FileMode.CreateNew, FileAccess.Write, FileShare.None);
                return fs;
            }
            catch
            {
                return null;
            }
        }

        public static String DPSResourcesLockFile()
        {
            String lockFile = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), @"dps_resources.lock");
            return lockFile;
        }

        public static FileStream CreateDPSResourceUpdateLock()
        {
            String lockFile = DPSResourcesLockFile();
            try
            {
                FileStream fs = File.Open(lockFile, FileMode.CreateNew, FileAccess.Write, FileShare.None);
                return fs;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Closes the stream before deleting, because the FileShare.None handle would otherwise
        /// block the delete. lockfile must be a stream returned by one of the Create methods, not
        /// null.
        /// </summary>
        public static void FreeLock(FileStream lockfile) 
        {
            lockfile.Close();
            File.Delete(lockfile.Name);
        }

    }
}
