/*
 * Decides whether a generalization or implementation link may join a source class to a destination
 * and, when asked, creates it as an inheritance entry in the parent's code class. CanCreate and
 * Create both adjust the registration class with SciUtils.InheritanceLink, find the parent's
 * SciClass and the destination's code element, and build a fresh SciInheritance from the parent's
 * factory. A destination of class kind, or a typedef to a class, goes into ExtendsList, and an
 * interface kind goes into ImplementsList. In Create only, a struct destination under a parent
 * whose Language is "cpp" also goes into ExtendsList, and existing extends entries are removed
 * before a class base is added.
 */
#region Using Directives
using Elrevia.SCI;
using Elrevia.Together.InternalAPI;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using System.Collections;
#endregion
namespace Elrevia.Together.ModelPerformers.Create
{
	/// <summary>
	/// This class is a performer that should create allowed link of cpp::Generalization or cpp::Implementation type and should implement:
	/// <ul>
	/// <li> CreateLink functions: Create, CanCreate</li>
	/// </ul>
	/// </summary>
	[PerformerCapability(MetaType = new string[]{"mt:UMLGeneralizationLink", "mt:GenericUMLGeneralizationLink"})]
	public class ClassCreateGeneralizationLinkPerformer : SciCreateLinkPerformer
	{

		// For a non-null destination the base result can only be narrowed: a sealed target of a
		// plain generalization is refused, a trial inheritance is checked with CanPaste when one
		// can be built, and then the duplicate or cycle check runs. A null destination leaves the
		// base result unchanged, and a destination kind other than class or interface keeps the
		// result of CanSetReferencedElement.
		protected override  bool CanCreate(
			Entity parent, string chilRegclass, Entity template, Entity source, Entity destination)
		{
			// The adjusted registration class is the one both the base check and the sealed test
			// below see.
			chilRegclass = SciUtils.InheritanceLink.AdjustRegistrationClass(source, destination, chilRegclass);
			bool retVal = base.CanCreate(parent, chilRegclass, template, source, destination);
			
            if (retVal && destination != null)
			{
				// Only "rc:sc:GeneralizationLink" is refused for a destination whose "$Sealed"
				// property equals bool.TrueString ("True"); other registration classes skip this
				// test.
				if (chilRegclass == "rc:sc:GeneralizationLink" && bool.TrueString.Equals(destination.getPropertyValue("$Sealed")))
				{
					retVal = false;
				}
				else
				{
					SciClass parentClass = SciUtils.FindCodeElement(parent) as SciClass;
					Elrevia.SCI.SciElement destinationElement = SciUtils.FindCodeElement(destination);

					// A parent or destination with no code class cannot be linked.
					if (parentClass == null || destinationElement == null)
					{
						return false;
					}
					if (parentClass.Language == "delphi" && // classes in delphi cannot inherit from entities other than classes or interfaces in delphi //$NON-NLS-1$
						destinationElement.Kind == SciElementKind.STRUCT)
					{
						return false;
					}

					// The inheritance is a trial object: it gets the destination as its referenced
					// element so that CanPaste can judge it, but it is never pasted in this
					// method.
					SciInheritance newInheritance = SciUtils.GetSciFactory(parentClass).NewInheritance();

					if (newInheritance != null && newInheritance.CanSetReferencedElement(destinationElement))
					{
						retVal = newInheritance.CanSetReferencedElement(destinationElement);
						if (retVal)
						{
							newInheritance.ReferencedElement = destinationElement;
							
							// Class and interface destinations, including typedefs to them, are
							// tested against the same list that Create would paste into.
							if (destinationElement.Kind == SciElementKind.CLASS || SciUtils.IsTypedefToKind(destinationElement, SciElementKind.CLASS))
							{
								retVal = parentClass.ExtendsList.CanPaste(newInheritance, null, false);
							}
							else if (destinationElement.Kind == SciElementKind.INTERFACE || SciUtils.IsTypedefToKind(destinationElement, SciElementKind.INTERFACE))
							{
								retVal = parentClass.ImplementsList.CanPaste(newInheritance, null, false);
							}
						}
					}
					
					if (retVal)
					{
						// An "mt:Interface" destination is refused when a generalization link from
						// the parent to it already exists, and any other destination is refused
						// when CheckForCircularInheritances returns false; in both cases
						// CanCreateInheritance must also return true.
						if ("mt:Interface" == destination.getMetaInfo().TheMetaType ) // means check only is destination Interface //$NON-NLS-1$
						{
							retVal = !SciUtils.IsGeneralizationLinkExists(parent, destination) && SciUtils.CanCreateInheritance(source, destination);
						}
						else
						{
							retVal = SciUtils.CheckForCircularInheritances(source,destination) && SciUtils.CanCreateInheritance(source, destination);
						}

					}
				}
			}
			return retVal;
		}

		/// <param name="template">optional template holding the name of the referenced element</param>
		/// <returns>UniqueNameDescriptor of created link or null</returns>
		protected override  UniqueNameDescriptor Create(
			Entity parent, string childMetaclass, Entity template, Entity source, Entity destination)
		{
			// Returns null when the parent has no SciClass, the destination has no code element,
			// no inheritance can be built, or no list accepts it; otherwise returns the descriptor
			// of what Paste inserted.
			childMetaclass = SciUtils.InheritanceLink.AdjustRegistrationClass(source, destination, childMetaclass);
			SciClass parentClass = SciUtils.FindCodeElement(parent) as SciClass;
			if (parentClass == null)
			{
				return null;
			}

			MetaInfo childMetaInfo = ModelAccess.getInstance().getMetaInfo(destination);
			UniqueNameDescriptor newElementDescriptor = null;

			SciElement destinationElement = SciUtils.FindCodeElement(destination);

			if (destinationElement == null)
			{
				return null;
			}

			if (destinationElement.Kind == SciElementKind.CLASS || SciUtils.IsTypedefToKind(destinationElement, SciElementKind.CLASS))
			{
				// Every existing extends entry of the parent is deleted before a class base is
				// added, so the new one becomes the only base; interface destinations leave
				// ExtendsList as it is.
				deleteIllegalInheritances(parentClass);
			}

			string destinationElementName = null;
			// A template "$name" makes the link refer to the destination by text rather than by
			// element: with "$name" = "Base", ReferenceText becomes "Base" and ReferencedElement
			// is never set.
			if (template != null)
			{
				destinationElementName = getTemplateElementProperty(template, "$name");
			}

			SciInheritance newInheritance = SciUtils.GetSciFactory(parentClass).NewInheritance();

			if (newInheritance != null && newInheritance.CanSetReferencedElement(destinationElement))
			{
				if (destinationElementName == null)
				{
					newInheritance.ReferencedElement = destinationElement;
				}
				else
				{
					newInheritance.ReferenceText = destinationElementName;
				}

				if (destinationElement.Kind == SciElementKind.CLASS || SciUtils.IsTypedefToKind(destinationElement, SciElementKind.CLASS))
				{
					if (parentClass.ExtendsList.CanPaste(newInheritance, null, false))
					{
						// The descriptor is built from the object Paste returns, and the element
						// reference is set again on it when no name was given.
						newInheritance = parentClass.ExtendsList.Paste(newInheritance, null, false) as SciInheritance;
						if (destinationElementName == null)
						{
							newInheritance.ReferencedElement = destinationElement;
						}
						newElementDescriptor = SciUinDescriptorAdapter.CreateLinkUNDescriptor(
                            "Generalization Link", //$NON-NLS-1$
							newInheritance);
					}
				}
				else if (destinationElement.Kind == SciElementKind.INTERFACE || SciUtils.IsTypedefToKind(destinationElement, SciElementKind.INTERFACE) )
				{
					if (parentClass.ImplementsList.CanPaste(newInheritance, null, false))
					{
						newInheritance = parentClass.ImplementsList.Paste(newInheritance, null, false) as SciInheritance;
						if (destinationElementName == null)
						{
							newInheritance.ReferencedElement = destinationElement;
						}
                        newElementDescriptor = SciUinDescriptorAdapter.CreateLinkUNDescriptor("Implementation Link", newInheritance);
					}
				}
				else if (parentClass.Language == "cpp" && //$NON-NLS-1$
					destinationElement.Kind == SciElementKind.STRUCT && // cpp element
					parentClass.Kind != SciElementKind.INTERFACE &&
					parentClass.ExtendsList.CanPaste(newInheritance, null, false))
				{
					newInheritance = parentClass.ExtendsList.Paste(newInheritance, null, false) as SciInheritance;
					if (destinationElementName == null)
					{
						newInheritance.ReferencedElement = destinationElement;
					}
					newElementDescriptor = SciUinDescriptorAdapter.CreateLinkUNDescriptor("Generalization Link", newInheritance);
				}
			}

			return newElementDescriptor;
		}

		// Deletes every SciInheritance in the parent's ExtendsList; entries of other types are
		// left alone. The entries are first copied to a separate ArrayList so that Delete is never
		// called while Inheritences is being enumerated.
		protected virtual void deleteIllegalInheritances(SciClass parentClass) 
		{
			ArrayList sciExtendsList = new ArrayList();
			foreach (object ob in parentClass.ExtendsList.Inheritences) 
			{
				SciInheritance inh = (ob as SciInheritance);
				if (inh != null) 
				{
					sciExtendsList.Add(inh);
				}
			}

			foreach (SciInheritance inh in sciExtendsList)
			{
				inh.Delete();
			}
		}
	}
}
