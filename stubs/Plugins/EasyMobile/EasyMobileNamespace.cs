// Stand-in for the EasyMobile plug-in's namespace (not available here): imported only, so one placeholder type.
namespace EasyMobile
{
    internal static partial class EasyMobileNamespace
    {
    }
}
