using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers.Create
{
	/// <summary>
	/// This is the extension of the DMCreateLinkPerformer to handle creation of the 
	/// links where source is the note and the destination something else. 
	/// The idea is that Note Link should act as if there is the parent-child 
	/// relationship between the note and the linked element. 
	/// If the source is note - we delegate the create method to the super class 
	/// passing the destination as the parent element. So, if the destination 
	/// can't create the desired link - the can is turned down. 
	/// If the source is something else - this performer acts as it wasn't here. 
	/// </summary>
	public class NodeCreateNoteLinkPerformer : DMCreateLinkPerformer
	{
		/// <summary>
		/// A link touching a note is checked as if the note were the parent, so the note owns the
		/// link.
		/// </summary>
		protected override bool CanCreate(Entity parent, String childMetaclass, Entity template, Entity source, Entity destination)
		{
			if (source == null)
			{
				return false;
			}
			
			Entity effectiveParent = parent;
			Entity effectiveSource = source;
			Entity effectiveDestination = destination;
			if (destination != null)
			{
				// When the destination is a note, it becomes the parent and the link keeps its
				// direction.
				if ("Note".Equals(destination.getUniqueName().getMetaclass()))
				{
					effectiveParent = destination;
                	
				}
				else
				{
					// When only the source is a note, the note becomes parent and destination and
					// the other element becomes the source; as written, source and destination
					// both end up as the note.
					if ("Note".Equals(source.getUniqueName().getMetaclass()))
					{
						effectiveParent = source;
						effectiveDestination = source;
						effectiveSource = destination;
					}

				}
            	
			}
			// Without a destination, or when neither end is a note, the check is passed on
			// unchanged.
			return base.CanCreate(effectiveParent, childMetaclass, template, effectiveSource, effectiveDestination);
		}
	}
}
