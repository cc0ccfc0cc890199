using SyroLio.Data;
using SyroLio.Data.Serialization;

namespace BookPainter.Domain.Configs
{
    /// <summary>The published app version, read from the web config to offer an update.</summary>
    public sealed class AppVersionConfig : Config<AppVersionConfig, XmlSerializationPolicy>
    {
        public const string FILE_NAME = "AppVersionConfig.xml";

        public AppVersionModel VersiomModel;

        public AppVersionConfig() : base(FILE_NAME)
        {
            VersiomModel = new AppVersionModel();
        }
    }
}
