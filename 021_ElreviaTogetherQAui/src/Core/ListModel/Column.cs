/*
 * Column of an audit message list: it gives each message a display name and a comparable value
 * used for sorting, plus a header text, a ColumnHeader and an id.
 */
namespace Elrevia.Together.QAui.Core.ListModel
{
    using com.elrevia.sapient.core.plugin.audit;
    using System;
    using System.Windows.Forms;

    internal interface Column
    {
        string GetName(IAuditMessage message);
        IComparable GetValue(IAuditMessage message);
        string Header { get; }
        ColumnHeader ColumnHeader { get; }
        string Id { get; }
    }
}
