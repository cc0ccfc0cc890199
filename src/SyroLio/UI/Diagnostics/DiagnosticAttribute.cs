using System;

namespace SyroLio.UI.Diagnostics
{
    /// <summary>
    /// Diagnostic tool attached to a singleton class: started with it, updated each frame, released with it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public abstract class DiagnosticAttribute : Attribute
    {
        /// <summary>
        /// Concrete diagnostics implement all three hooks; the attribute goes on classes only.
        /// </summary>
        public abstract void OnStart();

        public abstract void OnUpdate();

        public abstract void OnRelease();
    }
}
