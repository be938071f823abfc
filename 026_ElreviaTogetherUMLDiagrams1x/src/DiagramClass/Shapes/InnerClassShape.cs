/*
 * Renders an inner class member whose italic font and ABSTRACT style state both follow the
 * element's "$abstract" property, reapplied on each specific update.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.UMLDiagrams1x.Common.Resources;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes {
  public class InnerClassShape:InnerMemberWithInplaceAsNameShape {
	  public InnerClassShape(Reference reference,IDiagramElement parent):base(reference, parent) {
	  }


	protected override void doSpecificUpdate() {	
		// One parsed flag drives both the italic font and the style state, so the two always
		// agree.
		bool ia=ViewmapUtil.convertFromString(((PropertyMap)ElementEntity).getPropertyValue("$abstract"));
		Style.FontStyleItalic=ia;
		if(ia){
			Style.fixState(StyleStates.ABSTRACT);		
		}
		else{
			// Clearing the state in this branch removes the abstract look when the property is
			// turned off.
			Style.cancelState(StyleStates.ABSTRACT);		
		}
	}

  }
}
