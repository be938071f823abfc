/*
 * Serializes a templet design into an XML file. The general pattern data becomes a patternheader
 * element and the design tree becomes a templet element, both under a tgroot root that carries a
 * version. The constructor only stores the general data, the tree and the file name; nothing
 * touches the file until Write runs. Write calls FillHeader and then FillTemplet, which calls
 * FillStatement for each statement node. Each tree section is found by its root kind, and each
 * node's Data is cast to the data class expected for that section.
 */
using System;
using System.Collections;
using Elrevia.Together.DesignPatterns.Core.Registry;
using Elrevia.Together.DesignPatterns.Core.Templet.Compiler;
using Elrevia.Together.DesignPatterns.Core.Templet.IO;
using Elrevia.Together.DesignPatterns.Gate;
using Elrevia.Together.InternalAPI.Util.XmlUtil;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;

namespace Elrevia.Together.DesignPatterns.UI.Templet
{
	internal class CTWWriter
	{
		private CTWData.General m_objGeneralData;
		private CTWTreeNode m_objDesignTree;
		private string m_sFileName;

		public CTWWriter(CTWData.General objGeneralData, CTWTreeNode objDesignTree, string sFileName)
		{
			this.m_objGeneralData = objGeneralData;
			this.m_objDesignTree = objDesignTree;
			this.m_sFileName = sFileName;
		}

		/// <summary>
		/// Returns the result of saving the document, or false when any step throws. The exception
		/// is traced only when Tracer.Debug is set and Tracer.MIN_LEVEL is at least Tracer.ERROR.
		/// </summary>
		public bool Write()
		{
			bool retVal = false;

			try
			{
				XDocument xmlRoot = new XDocument(this.m_sFileName, "tgroot", "UTF-8");

				// Clearing the root first means the saved file holds only the version attribute
				// and the two sections added below, whatever the root held after construction.
				xmlRoot.Root.Clear();
				xmlRoot.Root.SetAttribute("version", FolderGate.GetInstance().GetVersion());

				// patternheader is added before templet, so it precedes templet in the output.
				XDocNode xmlNode = xmlRoot.Root.AddNode("patternheader");

				FillHeader(xmlNode);

				xmlNode = xmlRoot.Root.AddNode("templet");

				FillTemplet(xmlNode);

				retVal = xmlRoot.Save();
			}
			
			catch (Exception e)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
				{
					Tracer.Trace(Tracer.ERROR, e);
				}

				retVal = false;
			}
		
			return retVal;
		}

		/// <summary>
		/// Writes each header field as a child element with a single value attribute. Goal,
		/// category and the default flag are converted to text through DataConverter, and the three
		/// metaclass lists are joined with commas.
		/// </summary>
		private void FillHeader(XDocNode xmlParent)
		{
			XDocNode xmlNode = null;
			string sDiagrams = null;
			IEnumerator iter = null;

			xmlNode = xmlParent.AddNode("upid");	
			xmlNode.SetAttribute("value", this.m_objGeneralData.UPID);

			xmlNode = xmlParent.AddNode("name");	
			xmlNode.SetAttribute("value", this.m_objGeneralData.Name);
	
			xmlNode = xmlParent.AddNode("description");	
			xmlNode.SetAttribute("value", this.m_objGeneralData.Description);
		
			xmlNode = xmlParent.AddNode("goal");	
			xmlNode.SetAttribute("value", DataConverter.PatternGoal2Str(this.m_objGeneralData.Goal));
		
			xmlNode = xmlParent.AddNode("category");	
			xmlNode.SetAttribute("value", DataConverter.PatternCategory2Str(this.m_objGeneralData.Category));
		
			xmlNode = xmlParent.AddNode("language");	
			xmlNode.SetAttribute("value", this.m_objGeneralData.Language);
		
			xmlNode = xmlParent.AddNode("default");	
			xmlNode.SetAttribute("value", DataConverter.Bool2Str(this.m_objGeneralData.Default));

			// Diagram keys are mapped to templet metaclass names and joined in the order the Keys
			// collection enumerates them. For keys d1 and d2 the value is m(d1),m(d2); an empty
			// collection gives an empty attribute.
			sDiagrams = "";
			iter = this.m_objGeneralData.Diagrams.Keys.GetEnumerator();
			
			while (iter.MoveNext() == true)
			{
				string sDiagram = iter.Current as string;

				sDiagram = CompilerTables.GetTempletMetaclass(sDiagram);

				// A comma is added only once the list already has text, so the list has no leading
				// or trailing separator.
				if (sDiagrams.Length > 0)
				{
					sDiagrams = sDiagrams + ',';
				}

				sDiagrams = sDiagrams + sDiagram;
			}

			xmlNode = xmlParent.AddNode("diagrams");
			xmlNode.SetAttribute("value", sDiagrams);

			// The finished diagram list is saved here because the shapetype pass reuses sDiagrams
			// as its accumulator.
			string sDiagramTypeList = sDiagrams;
			sDiagrams = "";
			iter = this.m_objGeneralData.Shapetypes.Keys.GetEnumerator();
			
			while (iter.MoveNext() == true)
			{
				string sShapetype = iter.Current as string;
				// A shapetype key of "diagram" expands to the whole diagram list. With diagrams
				// mapped to mA and mB and shapetypes diagram and X, the value is mA,mB,mX. If no
				// diagrams were listed, "diagram" is mapped like any other key.
				if ("diagram".Equals(sShapetype) && sDiagramTypeList.Length > 0)
				{
					sShapetype = sDiagramTypeList;
				}
				else
				{
					sShapetype = CompilerTables.GetTempletMetaclass(sShapetype);
				}

				if (sDiagrams.Length > 0)
				{
					sDiagrams = sDiagrams + ',';
				}

				sDiagrams = sDiagrams + sShapetype;
			}

			xmlNode = xmlParent.AddNode("containerMetaclasses");
			xmlNode.SetAttribute("value", sDiagrams);

			// Created shapetypes are mapped and joined the same way, with no special case.
			sDiagrams = "";
			iter = this.m_objGeneralData.CreatedShapetypes.Keys.GetEnumerator();
			
			while (iter.MoveNext() == true)
			{
				string sShapetype = iter.Current as string;

				sShapetype = CompilerTables.GetTempletMetaclass(sShapetype);

				if (sDiagrams.Length > 0)
				{
					sDiagrams = sDiagrams + ',';
				}

				sDiagrams = sDiagrams + sShapetype;
			}

			xmlNode = xmlParent.AddNode("createdMetaclasses");
			xmlNode.SetAttribute("value", sDiagrams);
		}

		/// <summary>
		/// Writes four sections in fixed order: input, output, locals and body. Each section comes
		/// from the children of the tree root of the matching kind, in tree order.
		/// </summary>
		private void FillTemplet(XDocNode xmlParent)
		{
			XDocNode xmlNode = null;
			XDocNode xmlChild = null;
			CTWTreeNode tnNode = null;
			CTWTreeNode tnChild = null;

			xmlNode = xmlParent.AddNode("input");

			tnNode = this.m_objDesignTree.Find(CTWTreeNode.Kind.InputRoot);

			for (int i = 0; i < tnNode.Count; i++)
			{
				tnChild = tnNode[i];

				CTWDataInput objData = tnChild.Data as CTWDataInput;

				xmlChild = xmlNode.AddNode("parameter");
				xmlChild.SetAttribute("name", objData.Name);
				xmlChild.SetAttribute("type", TempletDataConverter.VariableType2Str(objData.Type));
				xmlChild.SetAttribute("displayname", objData.DisplayName);
				xmlChild.SetAttribute("description", objData.Description);
				xmlChild.SetAttribute("defaultvalue", objData.DefaultValue);

				// The valid attribute is written only for a non-empty Chooser; otherwise it is
				// left out rather than written empty.
				if (objData.Chooser != null && objData.Chooser.Length > 0)
				{
					xmlChild.SetAttribute("valid", objData.Chooser);
				}
			}

			xmlNode = xmlParent.AddNode("output");

			tnNode = this.m_objDesignTree.Find(CTWTreeNode.Kind.OutputRoot);

			for (int i = 0; i < tnNode.Count; i++)
			{
				tnChild = tnNode[i];

				CTWDataOutput objData = tnChild.Data as CTWDataOutput;

				// Outputs record only name and type; the input-only display attributes are not
				// written.
				xmlChild = xmlNode.AddNode("parameter");
				xmlChild.SetAttribute("name", objData.Name);
				xmlChild.SetAttribute("type", TempletDataConverter.VariableType2Str(objData.Type));
			}

			xmlNode = xmlParent.AddNode("locals");

			tnNode = this.m_objDesignTree.Find(CTWTreeNode.Kind.LocalRoot);

			for (int i = 0; i < tnNode.Count; i++)
			{
				tnChild = tnNode[i];

				CTWDataLocal objData = tnChild.Data as CTWDataLocal;

				xmlChild = xmlNode.AddNode("local");
				xmlChild.SetAttribute("name", objData.Name);
				xmlChild.SetAttribute("type", TempletDataConverter.VariableType2Str(objData.Type));
			}

			xmlNode = xmlParent.AddNode("body");

			tnNode = this.m_objDesignTree.Find(CTWTreeNode.Kind.StatementRoot);

			// Each statement node becomes one stmt element, and its child nodes hold that
			// statement's properties.
			for (int i = 0; i < tnNode.Count; i++)
			{
				tnChild = tnNode[i];

				FillStatement(xmlNode, tnChild);
			}
		}

		/// <summary>
		/// Writes one stmt element with action and number attributes, then one in or out element
		/// per child property, in child order, each with name and value.
		/// </summary>
		private void FillStatement(XDocNode xmlParent, CTWTreeNode tnDesign)
		{
			CTWDataStatement objData = tnDesign.Data as CTWDataStatement;
			XDocNode xmlNode = xmlParent.AddNode("stmt");

			xmlNode.SetAttribute("action", TempletDataConverter.Action2Str(objData.Type));
			xmlNode.SetAttribute("number", objData.Number.ToString());
			// When UseExistent is false, the attribute is omitted entirely.
			if (objData.UseExistent)
			{
				xmlNode.SetAttribute("useExistent", "true");
			}

			for (int i = 0; i < tnDesign.Count; i++)
			{
				CTWTreeNode tnChild = tnDesign[i];
				CTWDataStatementProperty objChild = tnChild.Data as CTWDataStatementProperty;
				XDocNode xmlPropNode = null;

				// A property whose kind is neither In nor Out adds no element.
				switch (objChild.Type)
				{
					case TempletStatementPropertyKind.In:
						xmlPropNode = xmlNode.AddNode("in");
						xmlPropNode.SetAttribute("name", objChild.Name);
						xmlPropNode.SetAttribute("value", objChild.Value);
						break;

					case TempletStatementPropertyKind.Out:
						xmlPropNode = xmlNode.AddNode("out");
						xmlPropNode.SetAttribute("name", objChild.Name);
						xmlPropNode.SetAttribute("value", objChild.Value);
						break;
					}
			}
		}
	}
}
