/*
 * Registers a fixed table that files each XMI registry-class key, such as "xmi:class", under one
 * of seven category strings: Other, Link, Node, Member, Diagram, Reference or Package. The table
 * is registered under extension type "XMI.ExtType.InfoProviders" and the group the caller passes
 * in. Each addinfo call wraps a key and a new XMIElementInfo in a RegistryItemDescriptor and
 * appends it through the base class's addItem. The base class's Items() then returns all entries
 * in the order they were added here.
 */
using System;
using XMIElementInfo = Elrevia.Together.XMIExchange.elements.XMIElementInfo;
using RegistryItemDescriptor = Elrevia.Together.OpenAPI3.ModuleManager.Basics.RegistryItemDescriptor;
using XMIExtensionProviderBase = Elrevia.Together.XMIExchange.Extension.XMIExtensionProviderBase;
namespace Elrevia.Together.XMIExchange.Extension
{
	public class XMIElementInfoProvider:XMIExtensionProviderBase
	{
		
		/// <summary>
		/// The whole table is filled during construction, so a new instance is complete as soon as
		/// the constructor returns.
		/// </summary>
		public XMIElementInfoProvider(System.String group):base("XMI.ExtType.InfoProviders", group)
		{
			addinfo("xmi:action", "Other");
			addinfo("xmi:action_sequence", "Other");
			addinfo("xmi:action_state", "Other");
			addinfo("xmi:association", "Link");
			addinfo("xmi:association_class", "Node");
			addinfo("xmi:association_end", "Other");
			addinfo("xmi:association_role", "Other");
			addinfo("xmi:attribute", "Member");
			addinfo("xmi:class", "Node");
			addinfo("xmi:classifier_role", "Node");
			addinfo("xmi:collaboration", "Other");
			addinfo("xmi:comment", "Node");
			addinfo("xmi:constraint", "Node");
			addinfo("xmi:comments", "Other");
			addinfo("xmi:component", "Node");
			addinfo("xmi:data_type", "Other");
			addinfo("xmi:dependency", "Link");
			addinfo("xmi:diagram", "Diagram");
			addinfo("xmi:diagram_element", "Reference");
			addinfo("xmi:event", "Other");
			addinfo("xmi:expression", "Other");
			addinfo("xmi:extension_point", "Node");
			addinfo("xmi:flow", "Link");
			addinfo("xmi:generalization", "Link");
			addinfo("xmi:guard", "Other");
			addinfo("xmi:hyperlink", "Other");
			addinfo("xmi:interaction", "Other");
			addinfo("xmi:message", "Link");
			addinfo("xmi:model", "Package");
			addinfo("xmi:multiplicity", "Other");
			addinfo("xmi:node", "Node");
			addinfo("xmi:not_in_project_element", "Other");
			addinfo("xmi:operation", "Member");
			addinfo("xmi:constructor", "Member");
			addinfo("xmi:destructor", "Member");
			// Both "xmi:model" and "xmi:package" fall under "Package", so the two keys end up in
			// the same category.
			addinfo("xmi:package", "Package");
			addinfo("xmi:parameter", "Other");
			addinfo("xmi:partition", "Node");
			addinfo("xmi:send_action", "Other");
			addinfo("xmi:signal", "Other");
			addinfo("xmi:state", "Node");
			addinfo("xmi:state_machine", "Other");
			addinfo("xmi:stereotype", "Other");
			addinfo("xmi:subsystem", "Node");
			addinfo("xmi:system_boundary", "Node");
			addinfo("xmi:tagged_value", "Other");
			// XMITransition.getRegClass() returns "xmi:transition", so transitions are filed as
			// "Link".
			addinfo("xmi:transition", "Link");
			addinfo("xmi:use_case_model", "Other");
			addinfo("xmi:template_parameter", "Other");
			addinfo("xmi:template_argument", "Other");
			addinfo("xmi:binding", "Link");
        }
		/// <summary>
		/// The descriptor arguments put the key first and the info object second, and the info
		/// object holds the key again.
		/// </summary>
		private void  addinfo(System.String regClass, System.String category)
		{
			object[] args = new object[] { regClass, new XMIElementInfo(regClass, category) };
			base.addItem(new RegistryItemDescriptor(args));
		}
	}
}
