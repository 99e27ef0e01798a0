using System.Data;

unsafe internal partial class DataTableEventHandler
{
    private void ColumnChanged(object sender, DataColumnChangeEventArgs e)
    {
        pListeners->Fire("ColumnChanged");
    }

    private void ColumnChanging(object sender, DataColumnChangeEventArgs e)
    {
        pListeners->Fire("ColumnChanging");
    }

    private void RowChanged(object sender, DataRowChangeEventArgs e)
    {
        pListeners->Fire("RowChanged");
    }

    private void RowChanging(object sender, DataRowChangeEventArgs e)
    {
        pListeners->Fire("RowChanging");
    }

    private void RowDeleted(object sender, DataRowChangeEventArgs e)
    {
        pListeners->Fire("RowDeleted");
    }

    private void RowDeleting(object sender, DataRowChangeEventArgs e)
    {
        pListeners->Fire("RowDeleting");
    }

    private void TableCleared(object sender, DataTableClearEventArgs e)
    {
        pListeners->Fire("TableCleared");
    }

    private void TableClearing(object sender, DataTableClearEventArgs e)
    {
        pListeners->Fire("TableClearing");
    }

    private void TableNewRow(object sender, DataTableNewRowEventArgs e)
    {
        pListeners->Fire("TableNewRow");
    }
}
