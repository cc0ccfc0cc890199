/*
 * Six tool kinds; Pencil, value zero, is the default.
 */
namespace BookPainter.Domain.Configs
{
    public enum ToolType
    {
        Pencil,
        PatternPencil,
        Grafity,
        Brush,
        Purpurina,
        Ereaser
    }
}
