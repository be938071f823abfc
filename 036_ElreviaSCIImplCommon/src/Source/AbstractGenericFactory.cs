/*
 * Builds single code elements from text fragments: classes, type definitions, code blocks,
 * expressions, members, parameters, types and template parameter lists. Each fragment is wrapped
 * in enough surrounding source to parse as a file, and the wanted element is then pulled back out.
 * The wrapping New* methods share one path: a Wrap* hook produces the source, CreateFile parses
 * it, CheckFile throws SciGenericFactoryException on a reported error, and GetClass, GetMember,
 * GetParameter or GetTypeDef pick the first matching node. Subclasses supply the language-specific
 * wrappers, the file creation and the project. PlatformFileImpl is an in-memory file that holds
 * only a name and a text.
 */
using System;
using Elrevia.SCI;
using Elrevia.SCI.Impl;
using VFS;


namespace Elrevia.SCI.Impl.Common.Source
{
  public abstract class AbstractGenericFactory : SciGenericFactory
  {
    protected internal const string DEFAULT_FILE_NAME = "FromGenericFactory";

    /// <summary>
    /// An in-memory platform file with no parent, no project and a timestamp of zero. Only its text
    /// can change; Remove, Move and renaming have no effect.
    /// </summary>
    protected class PlatformFileImpl : PlatformFile, PlatformEntity
    {
      readonly string name;
      string text;
      public PlatformFileImpl(string name, string text)
      {
        this.name = name;
        this.text = text;
      }
      string PlatformFile.Text
      {
        get { return text; }
        set
        {
          // The model is notified before the field takes the new value.
          SciModelImpl.Instance.FireSomethingChanged();
          text = value;
        }
      }
      void PlatformFile.Remove()
      {
      }
      bool PlatformFile.Move(string newPath)
      {
        return false;
      }
      long PlatformFile.TimeStamp
      {
        get { return 0; }
      }
      bool PlatformFile.IsSource
      {
        get { return true; }
      }
      bool PlatformFile.SingleByteEncoding
      {
        get { return false; }
      }
      public PlatformProject Project
      {
        get { return null; }
      }
      EntityKind VFS.PlatformEntity.Kind
      {
        get { return EntityKind.File; }
      }
      string VFS.PlatformEntity.FullName
      {
        get { return name; }
      }
      string VFS.PlatformEntity.Name
      {
        get { return name; }
        set { }
      }
      VFS.PlatformEntity VFS.PlatformEntity.Parent
      {
        get { return null; }
      }
      string VFS.PlatformEntity.OldContent
      {
        get { return null; }
      }
    }

    protected abstract SourceFile CreateFile(string text);
    protected abstract PlatformFile CreatePlatformFile(string name, string text);

    protected abstract SourceProject Project { get; }

    /// <summary>
    /// Turns an error reported by the parsed file into a SciGenericFactoryException that carries
    /// the full text, the error offset and the message. A file without errors passes through
    /// unchanged.
    /// </summary>
    protected void CheckFile(SourceFile file)
    {
      int error_pos;
      string error_message;
      if (file.GetError(out error_pos, out error_message))
        throw new SciGenericFactoryException(file.Text, error_pos, error_message);
    }

    /// <summary>
    /// Yields one SciClass for each child of the file that is a class part or a class; class parts
    /// are turned into new classes through CreateClass. Because this is an iterator, CreateClass
    /// runs only while the caller enumerates, and it runs again on every new enumeration.
    /// </summary>
    protected virtual System.Collections.IEnumerable GetClasses(SourceFile file)
    {
      foreach (SourceObject obj in file.childs)
      {
        SourceClassPart class_part = obj as SourceClassPart;
        if (class_part != null)
        {
          yield return CreateClass(class_part);
          continue;
        }
        SciClass cls = obj as SciClass;
        if (cls != null)
        {
          yield return cls;
          continue;
        }
      }
    }

    protected virtual SciClass GetClass(SciFile file)
    {
      SciClass res = null;
      foreach (SciObject obj in file.Objects)
      {
        // The break after this if-chain is reached only for a class or a class part, because every
        // other object hits continue. So the first class-like object wins, and the result is null
        // when there is none.
        if (obj is SciClass)
          res = (SciClass)obj;
        else if (obj is SciClassPart)
          res = CreateClass((SourceClassPart)obj);
        else
          continue;
        break;
      }
      return res;
    }

    protected virtual SciTypeDef GetTypeDef(SciFile file)
    {
      SciTypeDef res = null;
      foreach (SciObject obj in file.Objects)
      {
        // Same scan as GetClass: returns the first type definition among the file's objects, or
        // null when there is none.
        if (obj is SciTypeDef)
          res = (SciTypeDef)obj;
        else
          continue;
        break;
      }
      return res;
    }

    protected SciClass CreateClass(SourceClassPart sciClassPart)
    {
      return CreateClass(this.Project, sciClassPart);
    }

    /// <summary>
    /// A generic part gets its parameter count appended to the name. For example, a part named Map
    /// with two generic parameters yields a class named Map&lt;2&gt;, while a non-generic part
    /// keeps its plain name. The part is attached as the new class's declaration.
    /// </summary>
    public static SciClass CreateClass(SourceProject proj, SourceClassPart sciClassPart)
    {
      string name = sciClassPart.GetName();
      if (sciClassPart.genericParameters.Count != 0)
          name += "<" + sciClassPart.genericParameters.Count + ">";
      SourceClass res = proj.Helper.IElementFactory.CreateClass(name, null, proj);
      res.AddClassDeclaration(sciClassPart);
      return res;
    }

    /// <summary>
    /// Returns the first member, or null for a class with no members.
    /// </summary>
    protected SciMember GetMember(SciClass sciClass)
    {
      SciMember res = null;
      foreach (SciMember member in sciClass.Members)
      {
        res = member;
        break;
      }
      return res;
    }

    protected abstract string WrapClass(string text);
    protected abstract string WrapTemplateParameters(string text);

    protected abstract string WrapCodeBlock(string text);
    protected abstract string WrapExpression(string text);
    protected abstract string WrapMembers(string text, SciClass context);
    protected abstract string WrapParameter(string text);
    protected abstract string WrapType(string text);

    /// <summary>
    /// Returns the first parameter of the method, or null when its parameter list is empty.
    /// </summary>
    protected SciParameter GetParameter(SciMethod sciMethod)
    {
      SciParameter res = null;
      foreach (SciParameter param in sciMethod.ParameterList.Parameters)
      {
        res = param;
        break;
      }
      return res;
    }

    private SciType GetSciType(SciField sciField)
    {
      return sciField.Type;
    }


    SciAccessor SciGenericFactory.NewAccessor(string text)
    {
      return null;
    }


    SciAttributeSection SciGenericFactory.NewAttributeSection(string text)
    {
      return null;
    }

    SciClass SciGenericFactory.NewClass(string text)
    {
      // Only the first class in the text is returned; NewClasses returns all of them.
      string wrap = WrapClass(text);
      SourceFile file = CreateFile(wrap);
      CheckFile(file);
      return GetClass(file);
    }

    System.Collections.IEnumerable SciGenericFactory.NewClasses(string text)
    {
      string wrap = WrapClass(text);
      SourceFile file = CreateFile(wrap);
      CheckFile(file);
      return GetClasses(file);
    }

    SciTypeDef SciGenericFactory.NewTypeDef(string text)
    {
      // Type definitions use the class wrapper, and the first type definition at file level is
      // returned.
      string wrap = WrapClass(text);
      SourceFile file = CreateFile(wrap);
      CheckFile(file);
      return GetTypeDef(file);
    }

    SciClrAttribute SciGenericFactory.NewClrAttribute(string text)
    {
      return null;
    }

    SciCodeBlock SciGenericFactory.NewCodeBlock(string text)
    {
      // The wrapper has to place the block as the body of the first member of the first class. If
      // that member is not a method, the result is null.
      string wrap = WrapCodeBlock(text);
      SourceFile file = CreateFile(wrap);
      CheckFile(file);
      SciClass @class = GetClass(file);
      if (@class == null)
        return null;
      SciMethod @method = GetMember(@class) as SciMethod;
      if (@method == null)
        return null;
      return @method.Body;
    }

    SciComment SciGenericFactory.NewComment(string text)
    {
      return null;
    }

    SciExpression SciGenericFactory.NewExpression(string text)
    {
      return createExpression(text);
    }

    /// <summary>
    /// Whitespace-only text gives null without parsing. Otherwise the wrapper must make the
    /// expression the initial value of a field that is the first member of the first class; the
    /// cast throws InvalidCastException for any other member kind.
    /// </summary>
    protected virtual SciExpression createExpression(string text)
    {
      //Parser can not parse empty string.
      // -> We treat such expression as a null.
      if(text.Trim().Length == 0)
        return null;

      string wrap = WrapExpression(text);
      SourceFile file = CreateFile(wrap);
      CheckFile(file);
      SciClass @class = GetClass(file);
      if (@class == null)
        return null;
      SciField @field = (SciField)GetMember(@class);
      return @field.InitialValue;
    }

    SciFile SciGenericFactory.NewFile(string text)
    {
      // Parses the text as a whole file with no wrapping. Unlike NewFileIgnoreError, a parse error
      // throws here.
      SourceFile file = CreateFile(text);
      CheckFile(file);
      return file;
    }

    SciFile SciGenericFactory.NewFileIgnoreError(string text)
    {
      return CreateFile(text);
    }

    SciInitializer SciGenericFactory.NewInitializer(string text)
    {
      return null;
    }

    SciMember SciGenericFactory.NewMember(string text, SciClass context)
    {
      // The context class goes only to the wrapper. The result is the first member of the parsed
      // class, or null when that class has no members.
      string wrap = WrapMembers(text, context);
      SourceFile file = CreateFile(wrap);
      CheckFile(file);
      SciClass @class = GetClass(file);
      if (@class == null)
        return null;
      return GetMember(@class);
    }

    SciMemberDefinition SciGenericFactory.NewMemberDefinition(string text)
    {
      return null;
    }

    System.Collections.IEnumerable SciGenericFactory.NewMembers(string text, SciClass context)
    {
      string wrap = WrapMembers(text, context);
      SourceFile file = CreateFile(wrap);
      CheckFile(file);
      SciClass @class = GetClass(file);
      if (@class == null)
        return null;
      // Returns every member of the parsed class, not just the first one.
      return @class.Members;
    }

    SciParameter SciGenericFactory.NewParameter(string text)
    {
      string wrap = WrapParameter(text);
      SourceFile file = CreateFile(wrap);
      CheckFile(file);
      SciClass @class = GetClass(file);
      if (@class == null)
        return null;
      // The wrapper must produce a method as the first member. Its first parameter is returned, or
      // null when the method has none.
      SciMethod @method = (SciMethod)GetMember(@class);
      return GetParameter(@method);
    }

    SciStatement SciGenericFactory.NewStatement(string text)
    {
      return null;
    }

    SciStatement SciGenericFactory.NewStatement(string text, SciScope context)
    {
      return null;
    }

    SciType SciGenericFactory.NewType(string text)
    {
      // The wrapper declares a field of the given type as the first member, and the field's
      // declared type is the result.
      string wrap = WrapType(text);
      SourceFile file = CreateFile(wrap);
      CheckFile(file);
      SciClass @class = GetClass(file);
      if (@class == null)
        return null;
      SciField field = (SciField)GetMember(@class);
      return GetSciType(field);
    }

    SciTemplateNonSpecializedParameterList SciGenericFactory.NewTemplateParameterList(string text)
    {
      string wrap = WrapTemplateParameters(text);
      SourceFile file = CreateFile(wrap);
      CheckFile(file);
      SciClass @class = GetClass(file);
      if (@class == null)
        return null;
      // The parsed class must implement SciTemplate, or this cast throws.
      return ((SciTemplate)@class).TemplateParameterList;
    }

    private SciGenericFactory AsSciGenericFactory { get { return this; } }
  }
}
