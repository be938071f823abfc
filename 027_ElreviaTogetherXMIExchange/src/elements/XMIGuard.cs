/*
 * Models a UML guard for XMI 1.1: a boolean expression holds the condition text, and
 * writeXMI11Element emits a UML:Guard element with xmi.id and name attributes that wraps the
 * expression's own output in a Guard.expression child. The condition accessors pass straight
 * through to that expression.
 */
namespace Elrevia.Together.XMIExchange.elements
{
	using System;
	using Elrevia.Together.XMIExchange.util;
	using Elrevia.Together.OpenAPI3.Model.Elements;


	/// <summary> Class XMIGuard
	/// </summary>
	public class XMIGuard : XMIAbstractElement
	{
		/// <summary> used in XMI 1.1</summary>
		public const System.String GUARD = "Guard";

		/// <summary>XMI attribute name in XMI 1.1</summary>
		public const System.String GUARD_EXPRESSION = "Guard.expression";

		///////////////////////////////////////////////////////////////////
		//
		// Local Variables
		//
		//////////////////////////////////////////////////////////////////
		private XMIExpression myXMIExpression;
		private System.String myGuardName;


		public override System.String getRegClass()
		{
			return "xmi:guard";
		}

		public XMIGuard():base()
		{
			// This constructor gives the expression no writer and sets neither the name nor the ID
			// here; the writer constructor sets both.
			myXMIExpression = new XMIExpression("BooleanExpression");
		}

		public XMIGuard(XMLWriter writer, System.String condition):base(writer)
		{
			myName = GUARD;
			myXMIExpression = new XMIExpression(writer, "BooleanExpression", condition, null);
			myID = XMI11Export.getDiagramElementID(this);
			// The guard's own name stays empty, and the condition lives only in the expression.
			myGuardName = "";
		}

		public override void  writeXMI11Element()
		{
			myWriter.writeStartTag("UML", myName);
			myWriter.writeAttribute("xmi.id", myID);
			myWriter.writeAttribute("name", myGuardName);
			myWriter.writeCloseBrasket();
			
			// After setExpression(null), the Guard.expression child is omitted, getCondition
			// returns null and setCondition does nothing.
			if(myXMIExpression != null)
			{
				myWriter.writeStartTag("UML", GUARD_EXPRESSION, true);
				myXMIExpression.writeXMI11Element();
				myWriter.writeEndTag("UML", GUARD_EXPRESSION);
			}
			
			myWriter.writeEndTag("UML", myName);
		}

		public virtual System.String getCondition()
		{
			if(myXMIExpression != null)
			{
				return myXMIExpression.getBody();
			}
			return null;
		}
		
		public virtual void setCondition(System.String condition)
		{
			if(myXMIExpression != null)
			{
				myXMIExpression.setBody(condition);
			}
		}

		public virtual void  setExpression(XMIExpression xmiExpression)
		{
			myXMIExpression = xmiExpression;
		}
	}
}
