/*
 * Applies localized values from the target type's embedded .resources stream to the target object
 * and the objects held in its instance fields. The stream is read first, to decide whether there
 * is anything to apply and which keys exist. A ComponentResourceManager then applies the values
 * under a name found for each field. Layout is suspended on the target and on child containers
 * before anything is changed, and it is resumed afterwards in reverse order. Every failure is
 * swallowed, so a broken resource leaves the target partly updated without any error.
 */
namespace ldr
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Resources;
    using System.Threading;
    using System.Windows.Forms;
    /// <summary>
    /// Stateless helper; all the work happens in the single static method.
    /// </summary>
    public class ResourceLoader
    {
        /// <summary>
        /// A null target makes GetType throw inside the try, and the outer catch swallows it, so
        /// the call then does nothing.
        /// </summary>
        public static void load_resources(object target)
        {
            try
            {
                // Suspending the target's layout here means that the finally block below resumes
                // it on every path, including the early returns.
                if (target is Control)
                {
                    ((Control) target).SuspendLayout();
                }
                try
                {
                    FieldInfo[] fields;
                    object fieldValue;
                    Type type = target.GetType();
                    MethodInfo getMethod = null;
                    CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
                    // The culture comes from the calling thread's CurrentCulture, and only its
                    // exact name is tried: type A.B.Form1 under culture fr-FR gives
                    // "A.B.Form1.fr-FR.resources", with the neutral "A.B.Form1.resources" as the
                    // one fallback.
                    string resourceName = type.FullName + "." + currentCulture.Name + ".resources";
                    Stream manifestResourceStream = type.Assembly.GetManifestResourceStream(resourceName);
                    if (manifestResourceStream == null)
                    {
                        manifestResourceStream = type.Assembly.GetManifestResourceStream(type.FullName + ".resources");
                    }
                    if (manifestResourceStream == null)
                    {
                        // This return still runs the finally block, so the target's layout is
                        // resumed.
                        return;
                    }
                    ResourceSet set = new ResourceSet(manifestResourceStream);
                    IDictionaryEnumerator enumerator = set.GetEnumerator();
                    // This table is used only for ContainsKey checks later on; the values
                    // themselves are read through the manager.
                    Hashtable items = new Hashtable();
                    while (enumerator.MoveNext())
                    {
                        items.Add(enumerator.Key, enumerator.Value);
                    }
                    // If the stream holds no entries, nothing is applied.
                    if (items.Count == 0)
                    {
                        return;
                    }
                    // For components, fields are gathered from the target type up to the class
                    // that derives directly from Component. A Form subclass walks itself, then
                    // Form, ContainerControl, ScrollableControl and Control, and stops because
                    // Control's base is Component.
                    if (target is Component)
                    {
                        int length = 0;
                        // The first pass only counts fields, to size the array. DeclaredOnly keeps
                        // each field from appearing twice across the chain.
                        for (Type current = type; current != null; current = current.BaseType)
                        {
                            FieldInfo[] declaredFields = current.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                            length += declaredFields.Length;
                            if (current.BaseType == typeof(Component))
                            {
                                break;
                            }
                        }
                        fields = new FieldInfo[length];
                        int index = 0;
                        // The second pass fills the array in the same order, with the most derived
                        // type's fields first.
                        for (Type current = type; current != null; current = current.BaseType)
                        {
                            FieldInfo[] declaredFields = current.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                            for (int i = 0; i < declaredFields.Length; i++)
                            {
                                fields[index] = declaredFields[i];
                                index++;
                            }
                            if (current.BaseType == typeof(Component))
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Non-components contribute only the fields declared on their own type.
                        fields = type.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                    }
                    for (int m = 0; m < fields.Length; m++)
                    {
                        FieldInfo field = fields[m];
                        // Only reference-type fields can hold controls. Layout is suspended just
                        // on those controls that have children of their own, and the closing loop
                        // uses the same test to resume them.
                        if (field.FieldType.IsClass)
                        {
                            object child = field.GetValue(target);
                            if ((child is Control) && (((Control) child).Controls.Count > 0))
                            {
                                ((Control) child).SuspendLayout();
                            }
                        }
                    }
                    // The manager looks resources up by type through its own culture fallback,
                    // separately from the stream read above.
                    ComponentResourceManager manager = new ComponentResourceManager(type);
                    for (int n = 0; n < fields.Length; n++)
                    {
                        FieldInfo field = fields[n];
                        // Fields marked NonSerialized and value-type fields are skipped.
                        if (!field.IsNotSerialized && field.FieldType.IsClass)
                        {
                            fieldValue = field.GetValue(target);
                            if (fieldValue != null)
                            {
                                PropertyInfo property = fieldValue.GetType().GetProperty("Name", typeof(string));
                                string name = null;
                                if (property != null)
                                {
                                    // A Name getter that throws leaves the name null, so the
                                    // lookup falls through to the next step.
                                    try
                                    {
                                        name = (string) property.GetValue(fieldValue, null);
                                    }
                                    catch
                                    {
                                    }
                                }
                                // The next step looks for a property on the target's own type
                                // whose parameterless getter returns exactly the field's runtime
                                // type and the very same instance, and takes that property's name.
                                // An exception thrown by such a getter is not caught here; it ends
                                // the whole load through the outer catch.
                                if ((name == null) || (name == ""))
                                {
                                    PropertyInfo[] properties = type.GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                                    for (int propertyIndex = 0; propertyIndex < properties.Length; propertyIndex++)
                                    {
                                        getMethod = properties[propertyIndex].GetGetMethod(true);
                                        if (((getMethod != null) && (getMethod.ReturnType == fieldValue.GetType())) && (getMethod.GetParameters().Length == 0))
                                        {
                                            object propertyValue = getMethod.Invoke(target, null);
                                            if (propertyValue == fieldValue)
                                            {
                                                name = properties[propertyIndex].Name;
                                                break;
                                            }
                                        }
                                    }
                                }
                                if ((name == null) || (name == ""))
                                {
                                    // Last resort: the field's own name, e.g. "button1".
                                    name = field.Name;
                                }
                                if ((name != null) && (name != ""))
                                {
                                    // This sets the object's properties from keys of the form
                                    // "name.Property".
                                    manager.ApplyResources(fieldValue, name);
                                    PropertyDescriptorCollection collection = TypeDescriptor.GetProperties(fieldValue);
                                    for (int descriptorIndex = 0; descriptorIndex < collection.Count; descriptorIndex++)
                                    {
                                        PropertyDescriptor descriptor = collection[descriptorIndex];
                                        // For Content-serialized list properties, items are
                                        // replaced by key: for a combo box named comboBox1, item 0
                                        // uses "comboBox1.Items" and item 1 uses
                                        // "comboBox1.Items1". Only existing positions are
                                        // replaced; the list's length never changes.
                                        if (descriptor.SerializationVisibility == DesignerSerializationVisibility.Content)
                                        {
                                            object content = descriptor.GetValue(fieldValue);
                                            if (content is IList)
                                            {
                                                for (int itemIndex = 0; itemIndex < ((IList) content).Count; itemIndex++)
                                                {
                                                    string objectName = name + '.' + descriptor.Name;
                                                    if (itemIndex > 0)
                                                    {
                                                        objectName = objectName + itemIndex.ToString();
                                                    }
                                                    // Keys missing from the stream leave the item as it
                                                    // is; an item that refuses assignment is skipped
                                                    // silently.
                                                    if (items.ContainsKey(objectName))
                                                    {
                                                        object resource = manager.GetObject(objectName);
                                                        try
                                                        {
                                                            ((IList) content)[itemIndex] = resource;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    try
                    {
                        // "$this" holds the target's own properties; a failure here does not stop
                        // the steps that follow.
                        manager.ApplyResources(target, "$this");
                    }
                    catch
                    {
                    }
                    if (items.ContainsKey("$this.AutoScaleDimensions"))
                    {
                        // A stored Size such as 6 by 13 becomes SizeF(6f, 13f); any other stored
                        // type is skipped. If the target is not a ContainerControl, the cast
                        // throws, the outer catch takes it, and the children's layout is not
                        // resumed.
                        object dimensions = manager.GetObject("$this.AutoScaleDimensions");
                        if (dimensions is Size)
                        {
                            ((ContainerControl) target).AutoScaleDimensions = new SizeF((float) ((Size) dimensions).Width, (float) ((Size) dimensions).Height);
                        }
                    }
                    // Child containers are resumed in the reverse of the order in which they were
                    // suspended, each followed by a forced layout pass.
                    for (int k = fields.Length - 1; k >= 0; k--)
                    {
                        FieldInfo field = fields[k];
                        if (field.FieldType.IsClass)
                        {
                            object child = field.GetValue(target);
                            if ((child is Control) && (((Control) child).Controls.Count > 0))
                            {
                                ((Control) child).ResumeLayout(false);
                                ((Control) child).PerformLayout();
                            }
                        }
                    }
                }
                finally
                {
                    // The target is resumed without an immediate layout pass.
                    if (target is Control)
                    {
                        ((Control) target).ResumeLayout(false);
                    }
                }
            }
            catch
            {
            }
        }
    }
}
