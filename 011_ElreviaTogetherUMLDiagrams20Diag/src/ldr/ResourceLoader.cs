/*
 * Applies localized resources from a type's embedded .resources stream to an object and to the
 * objects held in its fields. load_resources finds the stream for the current UI culture or the
 * neutral one and reads its keys. Then, with layout suspended on the target and on every field
 * control that has children, it applies resources to each field's value under a resolved name, and
 * finally to the target as $this. List properties that are serialized as content get their items
 * replaced one by one from indexed keys. Every exception is swallowed, so a failure ends or skips
 * a step without reaching the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

namespace ldr
{
  public class ResourceLoader
  {
    private const BindingFlags DeclaredMembers = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static void load_resources(object target)
    {
      try
      {
        // Suspending first lets the finally pair it with ResumeLayout(false), even on an early
        // return or an exception.
        if (target is Control)
        {
          ((Control)target).SuspendLayout();
        }
        try
        {
          Type type = target.GetType();
          Hashtable resourceKeys = readResourceKeys(type);
          // Without keys there is nothing to apply. The return still runs the finally, which
          // resumes the target's layout.
          if (resourceKeys == null || resourceKeys.Count == 0)
          {
            return;
          }

          FieldInfo[] fields = collectFields(target, type);
          suspendContainers(target, fields);

          ComponentResourceManager resources = new ComponentResourceManager(type);
          foreach (FieldInfo field in fields)
          {
            if (field.IsNotSerialized || !field.FieldType.IsClass)
            {
              continue;
            }
            object member = field.GetValue(target);
            if (member == null)
            {
              continue;
            }
            // Resources are applied under the member's resolved name. In practice that name is
            // never empty, because resolveMemberName falls back to the field name.
            string memberName = resolveMemberName(target, type, field, member);
            if (memberName != null && memberName != "")
            {
              applyMemberResources(resources, resourceKeys, member, memberName);
            }
          }

          // Failures in the $this step are ignored so that AutoScaleDimensions and the resume step
          // still run.
          try
          {
            resources.ApplyResources(target, "$this");
          }
          catch
          {
          }

          // A stored Size is widened to SizeF, so 6 by 13 becomes 6.0 by 13.0. The cast requires
          // the target to be a ContainerControl.
          if (resourceKeys.ContainsKey("$this.AutoScaleDimensions"))
          {
            object dimensions = resources.GetObject("$this.AutoScaleDimensions");
            if (dimensions is Size)
            {
              Size size = (Size)dimensions;
              ((ContainerControl)target).AutoScaleDimensions = new SizeF(size.Width, size.Height);
            }
          }

          resumeContainers(target, fields);
        }
        finally
        {
          if (target is Control)
          {
            ((Control)target).ResumeLayout(false);
          }
        }
      }
      catch
      {
      }
    }

    private static Hashtable readResourceKeys(Type type)
    {
      CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
      // The culture-specific name comes first. For example, ldr.Form1 under de-DE looks for
      // ldr.Form1.de-DE.resources and then ldr.Form1.resources, and parent cultures such as de are
      // never tried.
      Stream stream = type.Assembly.GetManifestResourceStream(type.FullName + "." + culture.Name + ".resources");
      if (stream == null)
      {
        stream = type.Assembly.GetManifestResourceStream(type.FullName + ".resources");
      }
      if (stream == null)
      {
        return null;
      }

      ResourceSet resourceSet = new ResourceSet(stream);
      Hashtable keys = new Hashtable();
      IDictionaryEnumerator entries = resourceSet.GetEnumerator();
      while (entries.MoveNext())
      {
        keys.Add(entries.Key, entries.Value);
      }
      return keys;
    }

    private static FieldInfo[] collectFields(object target, Type type)
    {
      // A non-component gets only its own declared fields. A component also collects the fields of
      // each base class and stops before Component, so a form's fields come from the form, Form,
      // ContainerControl and so on.
      if (!(target is Component))
      {
        return type.GetFields(DeclaredMembers);
      }

      List<FieldInfo> fields = new List<FieldInfo>();
      Type current = type;
      while (current != null)
      {
        fields.AddRange(current.GetFields(DeclaredMembers));
        current = current.BaseType;
        if (current == typeof(Component))
        {
          break;
        }
      }
      return fields.ToArray();
    }

    private static void suspendContainers(object target, FieldInfo[] fields)
    {
      foreach (FieldInfo field in fields)
      {
        if (!field.FieldType.IsClass)
        {
          continue;
        }
        Control control = field.GetValue(target) as Control;
        // The same test appears in resumeContainers, so each suspended control is resumed exactly
        // once.
        if (control != null && control.Controls.Count > 0)
        {
          control.SuspendLayout();
        }
      }
    }

    private static void resumeContainers(object target, FieldInfo[] fields)
    {
      for (int index = fields.Length - 1; index >= 0; index--)
      {
        FieldInfo field = fields[index];
        if (!field.FieldType.IsClass)
        {
          continue;
        }
        Control control = field.GetValue(target) as Control;
        if (control != null && control.Controls.Count > 0)
        {
          control.ResumeLayout(false);
          // ResumeLayout(false) skips the immediate layout, and PerformLayout then lays out each
          // container once, with its final values.
          control.PerformLayout();
        }
      }
    }

    private static string resolveMemberName(object target, Type type, FieldInfo field, object member)
    {
      string name = null;
      // The member's own string Name comes first. A getter that throws is ignored, and the next
      // source is tried.
      PropertyInfo nameProperty = member.GetType().GetProperty("Name", typeof(string));
      if (nameProperty != null)
      {
        try
        {
          name = (string)nameProperty.GetValue(member, null);
        }
        catch
        {
        }
      }

      if (name == null || name == "")
      {
        // Next comes a declared property of the target whose getter takes no arguments, returns
        // exactly the member's type, and yields this same instance by reference.
        foreach (PropertyInfo property in type.GetProperties(DeclaredMembers))
        {
          MethodInfo getter = property.GetGetMethod(true);
          if (getter == null || getter.ReturnType != member.GetType() || getter.GetParameters().Length != 0)
          {
            continue;
          }
          if (getter.Invoke(target, null) == member)
          {
            name = property.Name;
            break;
          }
        }
      }

      if (name == null || name == "")
      {
        // The field name is the last resort, so the result is never null or empty.
        name = field.Name;
      }
      return name;
    }

    private static void applyMemberResources(ComponentResourceManager resources, Hashtable resourceKeys, object member, string memberName)
    {
      resources.ApplyResources(member, memberName);

      PropertyDescriptorCollection descriptors = TypeDescriptor.GetProperties(member);
      for (int descriptorIndex = 0; descriptorIndex < descriptors.Count; descriptorIndex++)
      {
        PropertyDescriptor descriptor = descriptors[descriptorIndex];
        if (descriptor.SerializationVisibility != DesignerSerializationVisibility.Content)
        {
          continue;
        }
        IList items = descriptor.GetValue(member) as IList;
        if (items == null)
        {
          continue;
        }
        for (int itemIndex = 0; itemIndex < items.Count; itemIndex++)
        {
          // The first item uses the key memberName.Property, and later items append their index
          // with no separator, such as box.Items, box.Items1 and box.Items2. A missing key leaves
          // that item unchanged, and a rejected assignment is ignored.
          string key = memberName + "." + descriptor.Name;
          if (itemIndex > 0)
          {
            key += itemIndex.ToString();
          }
          if (!resourceKeys.ContainsKey(key))
          {
            continue;
          }
          object value = resources.GetObject(key);
          try
          {
            items[itemIndex] = value;
          }
          catch
          {
          }
        }
      }
    }
  }
}
