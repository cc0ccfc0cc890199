/*
 * Domain object holding one version string, ApplicationVersiom, empty by default.
 */
using SyroLio.Domain;

namespace BookPainter.Domain.Configs
{
    public sealed class AppVersionModel : DomainObject
    {
        public string ApplicationVersiom = string.Empty;
    }
}
