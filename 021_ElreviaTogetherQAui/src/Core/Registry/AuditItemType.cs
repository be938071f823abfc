/*
 * Kind of audit registry item: a shortcut or a folder.
 */
namespace Elrevia.Together.QAui.Core.Registry
{
    public enum AuditItemType
    {
        Shortcut,
        Folder
    }
}
