/*
 * Handles a UML template Binding in XMI 1.1: on export it writes one Binding element that links
 * the instantiated class (client) to the template (supplier), and on import it collects the same
 * references. Export reads the parameter-to-argument map from the link and turns each entry into
 * an XMIParameter. It builds a display name such as List<Item,int> and a space-separated list of
 * parameter IDs, writes these as attributes, then writes the parameters after the Binding tag.
 * Import takes references from named attributes or, for xmi.idref, from the first of the supplier,
 * client or argument switches that is set.
 */
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.util;
namespace Elrevia.Together.XMIExchange.elements
{
	public class XMIBinding : XMIElementImpl
	{
		public const string BINDING = "Binding";
		public const string BINDING_ARGUMENT = "Binding.argument";
		public const string BINDING_SUPPLIER = "Binding.supplier";
		public const string BINDING_CLIENT = "Binding.client";
		public const string ARGUMENT = "argument";
		/// <summary>
		/// Import switches that decide what an xmi.idref means; supplier is checked first, then
		/// client, then argument.
		/// </summary>
		private bool mySupplierAlllowed;
		private bool myClientAllowed;
		private bool myArgumentAllowed;
		private string myArgument;
		private string myTemplate;
		private string myInstantiated;
		private Entity myReason;
		public XMIBinding()
		{
			this.myName = "Binding";
		}
		public XMIBinding(XMLWriter writer, string instantiated, string template, Entity link) : base(writer, link)
		{
			// The ID is the model ID of this binding object, not of the link.
			this.myID = XMI11Export.getModelID(this);
			this.myReason = link;
			this.myInstantiated = instantiated;
			this.myTemplate = template;
			this.myReason = link;
		}
		public override void writeXMI11Element()
		{
			this.myWriter.writeStartTag("UML", "Binding");
			Hashtable hashtable = InterchangeUtils.extractParametersBinding(this.myReason);
			ArrayList arrayList = new ArrayList(10);
			// Name and argument list are rebuilt on every call, so writing twice does not append
			// to them twice.
			this.myArgument = "";
			this.myName = this.myReason.Destination.getPropertyValue(XMIPropertySet.NAME) + "<";
			// Missing parameters only print a diagnostic; the element is still written, with a
			// name like List<> and an empty argument.
			if (hashtable == null)
			{
				Diagnostic.print("!!!Invalid binding : parameters missed");
			}
			else
			{
				IEnumerator enumerator = hashtable.Keys.GetEnumerator();
				// The enumerator is kept one step ahead, so hasMore tells whether a separator
				// follows the current entry; Hashtable key order is not defined, so arguments may
				// not appear in declaration order.
				bool hasMore = enumerator.MoveNext();
				while (hasMore)
				{
					string parameterName = (string)enumerator.Current;
					hasMore = enumerator.MoveNext();
					string argument = (string)hashtable[parameterName];
					// An argument that names a model element becomes an element parameter and adds
					// that element's name; otherwise the raw string is used for both.
					Entity entity = (Entity)this.myElement.getModel().findElement(argument);
					XMIParameter xMIParameter;
					if (entity != null)
					{
						xMIParameter = new XMIParameter(this.myWriter, parameterName, entity, "in");
					}
					else
					{
						xMIParameter = new XMIParameter(this.myWriter, parameterName, argument, "in");
					}
					arrayList.Add(xMIParameter);
					this.myName += ((entity != null) ? entity.getPropertyValue(XMIPropertySet.NAME) : argument);
					this.myArgument += xMIParameter.getId();
					if (hasMore)
					{
						this.myName += ",";
						this.myArgument += " ";
					}
				}
			}
			this.myName += ">";
			this.myWriter.writeAttribute("name", this.myName);
			this.myWriter.writeAttribute("xmi.id", this.myID);
			this.myWriter.writeAttribute("visibility", this.getVisiblity());
			this.myWriter.writeAttribute("isSpecification", "false");
			this.myWriter.writeAttribute("client", this.myInstantiated);
			this.myWriter.writeAttribute("supplier", this.myTemplate);
			this.myWriter.writeAttribute("argument", this.myArgument);
			this.myWriter.writeCloseBrasket(true);
			// Parameter elements are written only after the Binding tag has been closed.
			for (int i = 0; i < arrayList.Count; i++)
			{
				XMIElement xMIElement = (XMIElement)arrayList[i];
				xMIElement.writeXMI11Element();
			}
		}
		public override string getRegClass()
		{
			return "xmi:binding";
		}
		public override void setProperties(Hashtable attributes)
		{
			// Named attributes are applied first; an xmi.idref then overwrites the single field
			// chosen by the switches, and base.setProperties runs last.
			if (attributes.ContainsKey("argument"))
			{
				this.myArgument = (string)attributes["argument"];
			}
			if (attributes.ContainsKey("client"))
			{
				this.myInstantiated = (string)attributes["client"];
			}
			if (attributes.ContainsKey("supplier"))
			{
				this.myTemplate = (string)attributes["supplier"];
			}
			if (attributes.ContainsKey("xmi.idref"))
			{
				string idRef = (string)attributes["xmi.idref"];
				if (this.mySupplierAlllowed)
				{
					this.myTemplate = idRef;
				}
				else
				{
					if (this.myClientAllowed)
					{
						this.myInstantiated = idRef;
					}
					else
					{
						if (this.myArgumentAllowed)
						{
							this.myArgument = idRef;
						}
					}
				}
			}
			base.setProperties(attributes);
		}
		public virtual void setArgumentAllowed(bool val)
		{
			this.myArgumentAllowed = val;
		}
		public virtual void setSupplierAllowed(bool val)
		{
			this.mySupplierAlllowed = val;
		}
		public virtual void setClientAllowed(bool val)
		{
			this.myClientAllowed = val;
		}
		public virtual string getTemplate()
		{
			return this.myTemplate;
		}
		public virtual string getInstaniated()
		{
			return this.myInstantiated;
		}
		public virtual string getArgument()
		{
			return this.myArgument;
		}
	}
}
