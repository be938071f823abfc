/*
 * Holds the name, type, host class and visibility of a new field.
 */
namespace ClassBrowser.impl.actionsimpl.dialogs
{
    class AddFieldData
    {
     public string fieldName, fieldType, hostClass;
     public Visibility visibility;
    }
}
