using Ionic.Zip;

namespace BookPainter.UI
{
    public static class ZipUtils
    {
        /// <summary>Extracts every entry of the archive into the folder, replacing files already there. No engine calls: runs on worker threads.</summary>
        public static void UnzipFile(string zipPath, string destDir)
        {
            using (ZipFile zip = ZipFile.Read(zipPath))
            {
                zip.ExtractAll(destDir, ExtractExistingFileAction.OverwriteSilently);
            }
        }
    }
}
