namespace SyroLio.Utils
{
    /// <summary>
    /// The framework's logger type, named by alias imports (Logger, Dbg).
    /// </summary>
    public static class Logger
    {
    }
}
