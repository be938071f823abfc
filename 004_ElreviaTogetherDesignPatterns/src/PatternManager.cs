using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Elrevia.Together.DesignPatterns.Core.Pattern;
using Elrevia.Together.DesignPatterns.Core.Template;
using Elrevia.Together.DesignPatterns.Core.Templet;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;
using Elrevia.Together.DesignPatterns.MetaInfo;
using Elrevia.Together.DesignPatterns.UI;
using Elrevia.Together.DesignPatterns.UI.Templet;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.DesignPatterns;
using Elrevia.Together.OpenAPI3.DesignPatterns.Templet;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DesignPatterns
{
	/// <summary>
	/// The pattern manager the program hands out as IPatternManager: finds patterns by UPID
	/// (source-code patterns, file-based code templates, then templets of the pattern registry),
	/// applies them, and opens the pattern dialogs.
	/// </summary>
	public class PatternManager : IPatternManager
	{
		private PatternMetaInfo m_objMetaInfo;

		public IPattern GetPattern(string upid)
		{
			return GetPatternByUPID(upid);
		}

		/// <summary>
		/// Every enabled pattern of the registry.
		/// </summary>
		public ICollection<IPattern> Patterns
		{
			get
			{
				List<IPattern> patterns = new List<IPattern>();
				foreach (IPatternRegistryItem item in PatternRegistryAccess.PatternRegistry.Items)
				{
					IPattern pattern = item.Enabled ? GetPatternByUPID(item.UPID) : null;
					if (pattern != null)
					{
						patterns.Add(pattern);
					}
				}
				return patterns;
			}
		}

		public bool CanCreateNodeByPattern(IPattern pattern, Entity container)
		{
			return CanApplyPatternToNode(pattern, container);
		}

		public Element CreateNodeByPattern(IPattern pattern, Entity container)
		{
			return ApplyPatternToNode(pattern, container);
		}

		public bool CanCreateLinkByPattern(IPattern pattern, Element source, Element destination)
		{
			// A link pattern is applied on its client: the link is made under the source element.
			return CanApplyPatternToLink(pattern, ModelSearchHelper.GetEntity(source), source, destination);
		}

		public Element CreateLinkByPattern(IPattern pattern, Element source, Element destination)
		{
			return ApplyPatternToLink(pattern, ModelSearchHelper.GetEntity(source), source, destination);
		}

		public bool CanApplyPatternToNode(IPattern pattern, Entity container)
		{
			SetInputs(pattern, container, null, null);
			return pattern.Prepare() && pattern.CanApply();
		}

		public Element ApplyPatternToNode(IPattern pattern, Entity container)
		{
			return CanApplyPatternToNode(pattern, container) && pattern.Apply() ? OutputElement(pattern) : null;
		}

		public bool CanApplyPatternToLink(IPattern pattern, Entity container, Element source, Element destination)
		{
			SetInputs(pattern, container, source, destination);
			return pattern.Prepare() && pattern.CanApply();
		}

		public Element ApplyPatternToLink(IPattern pattern, Entity container, Element source, Element destination)
		{
			return CanApplyPatternToLink(pattern, container, source, destination) && pattern.Apply() ? OutputElement(pattern) : null;
		}

		/// <summary>
		/// The metaclasses and properties the templets may use, loaded on first use.
		/// </summary>
		public IPatternMetaInfo PatternMetaInfo
		{
			get
			{
				if (m_objMetaInfo == null)
				{
					m_objMetaInfo = new MetaInfoLoader().MetaInfo;
				}
				return m_objMetaInfo;
			}
		}

		/// <summary>
		/// The pattern a registry item stands for.
		/// </summary>
		public static IPattern GetPatternFromRegistryItem(IPatternRegistryItem item)
		{
			return GetPatternByUPID(item.UPID);
		}

		/// <summary>
		/// Opens the pattern organizer on the shortcut registry.
		/// </summary>
		public static void RunPatternOrganizerDlg(IActionContext context)
		{
			using (PatternOrganizerDialog dialog = new PatternOrganizerDialog())
			{
				dialog.ShowDialog();
			}
		}

		/// <summary>
		/// Opens the pattern wizard for the context's selection, offering the patterns of the
		/// category (Unused offers all).
		/// </summary>
		public static void RunPatternWizard(IActionContext context, PatternCategory category)
		{
			using (PatternWizard wizard = new PatternWizard(context, category))
			{
				wizard.ShowDialog();
			}
		}

		/// <summary>
		/// Opens the wizard that saves the selected elements as a templet.
		/// </summary>
		public static void RunCreateTempletWizard(IActionContext context)
		{
			using (CreateTempletWizard wizard = new CreateTempletWizard(context))
			{
				wizard.ShowDialog();
			}
		}

		private static IPattern GetPatternByUPID(string upid)
		{
			if (upid == null)
			{
				return null;
			}
			if (PatternToolSmithAccess.isToolSmith(upid))
			{
				return PatternToolSmithAccess.getToolSmith(upid);
			}
			if (TemplateAccess.isTemplate(upid))
			{
				return TemplateAccess.getTemplate(upid);
			}
			if (PatternRegistryAccess.PatternRegistry.FindItem(upid) != null)
			{
				return new TempletPattern(upid);
			}
			return null;
		}

		private static void SetInputs(IPattern pattern, Entity container, Element source, Element destination)
		{
			Hashtable properties = pattern.GetProperties();
			if (container != null)
			{
				properties[PatternProperty.INPUT_CONTAINER] = container.getUniqueName().getID();
			}
			if (source != null)
			{
				properties[PatternProperty.INPUT_LINKCLIENT] = source.getUniqueName().getID();
			}
			if (destination != null)
			{
				properties[PatternProperty.INPUT_LINKSUPPLIER] = destination.getUniqueName().getID();
			}
		}

		private static Element OutputElement(IPattern pattern)
		{
			// Patterns hand back the created element by its id.
			object output = pattern.GetProperties()[PatternProperty.OUTPUT_ELEMENT];
			return output is int ? ModelAccess.getInstance().findElement((int)output) as Element : output as Element;
		}
	}
}
