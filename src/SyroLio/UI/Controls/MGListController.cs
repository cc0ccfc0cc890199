namespace SyroLio.UI.Controls
{
    /// <summary>
    /// Data source of an MGList: row count, row size and the row component for an index.
    /// </summary>
    public interface MGListController
    {
        MGComponent GetListRow(MGList list, int rowIndex);

        float GetListRowHeight(MGList list);

        int GetListRowCount();
    }
}
