/*
 * Holds string constants for languages and XMI versions, a fixed-size store of registry item
 * descriptors that is searched by key, and factories that build objects by reflection.
 * RegistryCash keeps descriptors passed to add in an array, and get compares each key with the
 * descriptor value at the same position. TmpXMIElementProvider and TmpHandlerProvider create
 * XMIElement and XMLParserHandler instances from a stored System.Type and return null when
 * creation fails. TmpDiagramProvider gets its elements from DiagramFactory instead.
 */
using System.Windows.Forms;
using IValueComparator = Elrevia.Together.InternalAPI.Registrator.IValueComparator;
using Entity = Elrevia.Together.OpenAPI3.Model.Elements.Entity;
using IRegistryItemDescriptor = Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider.IRegistryItemDescriptor;
using XmiUtil = Elrevia.Together.XMIExchange.util;
using System;
using XMIElement = Elrevia.Together.XMIExchange.elements.XMIElement;
using XMIDiagram = Elrevia.Together.XMIExchange.elements.XMIDiagram;
using XMLParserHandler = Elrevia.Together.XMIExchange.handlers.XMLParserHandler;
namespace Elrevia.Together.XMIExchange.Registry {
public class LANGUAGES
{
  public static readonly System.String CSHARP = "csharp";
  public static readonly System.String VBNET = "vbnet";
  public static readonly System.String DESIGN = "design";
  public static readonly System.String DELPHI = "delphi";
  public static readonly System.String CPP = "cpp";

  public const System.String SC = "xmi:SC";
}

public class XMIVERSION
{
  public const System.String UNISYS = "0";
  public const System.String UNISYS_TCC = "1";
  public const System.String UNISYS_ROSE = "2";
}

public class RegistryCash
{
	private System.Object[] cash;
	/// <summary>
	/// comparators[j] decides whether key j matches. A null entry means plain Equals, where a null
	/// key matches only a null descriptor value.
	/// </summary>
	private IValueComparator[] comparators;
	private int idx = 0;
	private int MAX_CASH_LENGTH;
	
	public RegistryCash(IValueComparator[] comparers, int length)
	{
		comparators = comparers;
		MAX_CASH_LENGTH = length;
		cash = new System.Object[MAX_CASH_LENGTH];
	}
	
	public virtual void add(IRegistryItemDescriptor descr)
	{
		if (idx < MAX_CASH_LENGTH)
		{
			cash[idx] = descr;
			idx++;
		}
		else
		{
			// When the array is full, the next descriptor goes to slot 0 and idx drops to 1, so
			// get then sees only that slot. For example, with length 3, adding A, B, C and then D
			// leaves D, B, C in the slots and idx at 1.
			cash[0] = descr;
			idx = 1;
		}
	}
	
	public virtual System.Object get(System.Object[] keys)
	{
		if (idx == 0)
		{
			return null;
		}
		// The scan runs from newest to oldest, so the last matching descriptor added wins. With an
		// empty keys array the inner loop never runs, and the newest entry is returned.
		for (int i = idx - 1; i >= 0; i--)
		{
			IRegistryItemDescriptor regItemDescr = (IRegistryItemDescriptor) cash[i];
			bool isEquals = true;
			for (int j = 0, len = keys.Length; j < len && isEquals == true; j++)
			{
				System.Object fkey = keys[j];
				System.Object skey = regItemDescr.getDescriptor(j);
				IValueComparator comparator = comparators[j];
				//Don't use HashMap's capabilities, because of two desriptors can't ahve the same hashCode.
				if (comparator == null)
				{
					if (fkey == null)
					{
						if (skey != null)
						{
							isEquals = false;
						}
					}
					else if (!fkey.Equals(skey))
					{
						isEquals = false;
					}
				}
				else
				{
					// With a comparator, only a result equal to its MaxValue counts as a match.
					// The loop condition stops at the first key that does not match.
					isEquals = (comparator.compare(skey, fkey) == comparator.MaxValue);
				}
			}
			if (isEquals)
			{
				return regItemDescr.RegistryItem;
			}
		}
		return null;
	}
}
	public class TmpXMIElementProvider
	{
		protected internal System.Type myType;
		public TmpXMIElementProvider(System.Type type)
		{
			myType = type;
		}

		public virtual XMIElement getXMIElement(XmiUtil.XMLWriter writer, Entity element, XMIDiagram diagram)
		{
			System.Object instance;
			try
			{
				// Calls the public constructor that takes (writer, element, diagram). A missing
				// constructor, a constructor that throws, or a result that is not an XMIElement
				// all end in null.
				instance = myType.InvokeMember(null, System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.CreateInstance, null, null, new System.Object[]{writer, element, diagram});
				return (XMIElement) instance;
			}
			catch(System.Exception)
			{}
			return null;
		}
	}

	public class TmpDiagramProvider : TmpXMIElementProvider
	{
		public TmpDiagramProvider()
            : base(null)
		{
		}
		public override XMIElement getXMIElement(XmiUtil.XMLWriter writer, Entity element, XMIDiagram diagram)
		{
			// Ignores the diagram argument and the stored type, which is null here.
			return Elrevia.Together.XMIExchange.util.DiagramFactory.createDiagram(writer, element);
		}
	}

	public class TmpHandlerProvider
	{
		internal System.String handlerTAG;
		internal System.String handlerNMSPC;
		internal System.Type handlerTYPE;
		public TmpHandlerProvider(System.String nmspc, System.String tag, System.Type type)
		{
			handlerNMSPC = nmspc;
			handlerTAG = tag;
			handlerTYPE = type;
		}

		public virtual XMLParserHandler GetHandler()
		{
			try
			{
				// The type needs a public parameterless constructor and must derive from
				// AbstractXMLParserHandler. Each new instance gets the stored namespace and tag,
				// and any failure returns null.
				System.Object handler = handlerTYPE.InvokeMember(null, System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.CreateInstance, null, null, null);
				((Elrevia.Together.XMIExchange.handlers.AbstractXMLParserHandler) handler).setHandledNamespace(handlerNMSPC);
				((Elrevia.Together.XMIExchange.handlers.AbstractXMLParserHandler) handler).setHandledTag(handlerTAG);
				return (XMLParserHandler) handler;
			}
			catch (System.Exception)
			{
			}
			return null;
		}
	}
}
