namespace SyroLio.Data
{
    /// <summary>
    /// Where a config file lives: Documents = Application.persistentDataPath, StreamingAssets = Application.streamingAssetsPath.
    /// </summary>
    public enum StorageType
    {
        Documents,
        StreamingAssets
    }
}
