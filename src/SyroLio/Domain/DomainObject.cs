using SyroLio.Core;

namespace SyroLio.Domain
{
    /// <summary>
    /// Base of the models and config items: change tracking from Observable, nothing serialized of its own.
    /// </summary>
    public class DomainObject : Observable
    {
    }
}
