/*
 * Offers a "create by pattern" command in the contextual menu and visual actions of diagrams and
 * container nodes, and as a toolbox action through IsEnabled. The constructor builds its
 * registration with the virtual CreateInitializer, so a subclass can register the same behaviour
 * under different UI settings. The host gates the command through IsApplicable, which checks the
 * subject kind, library membership and child metadata, and through CanApply, which checks the
 * license and a non-null subject. Apply repeats CanApply and then starts the pattern wizard.
 */
using System;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Actions.ToolBox;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry.Filters;
using LicenseManagerAccess = Elrevia.Together.InternalAPI.License.LicenseManagerAccess;

namespace Elrevia.Together.DesignPatterns.Actions
{
    /// <summary>
    /// Create by pattern action.
    /// </summary>
    class CreateByPatternAction
		: BasePatternAction
		, IToolboxAction
    {
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        internal CreateByPatternAction()
        {
            // CreateInitializer is virtual, so when a subclass is constructed this call runs the
            // subclass override instead.
            AbstractAction.ActionInitializer initializer = CreateInitializer();
            Initialize(initializer);
        }

        #endregion

		#region IToolboxAction overriden methods

		/// <summary>
        /// Returns {@code true} if 'Create By Pattern' is enabled.
		/// </summary>
		public bool IsEnabled(IActionContext context)
		{
			// The toolbox entry is enabled by the license feature alone; the context is not
			// examined.
			return LicenseManagerAccess.LicenseManager.IsFeatureAllowed("license.pattern.apply");
		}

        #endregion

        #region Private methods

		/// <summary>
		/// Creates action initializer for context item action.
		/// </summary>
		protected virtual AbstractAction.ActionInitializer CreateInitializer()
		{
			// initializer for action
			AbstractAction.ActionInitializer initializer = new AbstractAction.ActionInitializer();

			//описание действия в пункте контекстного меню
			ActionUIDescriptor descriptor = new ActionUIDescriptor("$patterns", 30);
			descriptor.SetUIResourceText(ActionUIResource.Name, "dcm_text_create_by_pattern", ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.Description, "action_description_create_by_pattern", ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.ImageName, "mn_pattern_apply", ResProvider);
			// This initializer takes the id, kind and descriptor together; the descriptor is then
			// assigned once more on the next line.
			initializer = new AbstractAction.ActionInitializer("$create_by_pattern", ActionKind.ActiveProperty, descriptor);
			initializer.UIDescriptor = descriptor;
			initializer.UseAreas.Add(ActionUseArea.ContextualMenu);
			initializer.UseAreas.Add(ActionUseArea.VisualActions);
			
			// Each diagram metaclass is added both as a diagram the action appears on and as a
			// subject, so the diagram itself can be the subject. Container node metaclasses are
			// added as subjects only.
			foreach (string diagramType in MetaInfo.MetaInfoConverter.DiagramMetaclasses)
			{
				initializer.Diagrams.Add(diagramType);
				initializer.Subjects.Add(diagramType);
			}

			foreach (string subjectType in MetaInfo.MetaInfoConverter.ContainerNodeMetaclasses)
			{
				initializer.Subjects.Add(subjectType);
			}

			return initializer;
		}

        #endregion

        #region BaseDiagramAction overriden methods

        public override bool IsApplicable(IActionContext objContext)
		{
			if (!base.IsApplicable(objContext))
			{
				return false;
			}
			// When the subject's registration class equals the diagram's, the subject is the
			// diagram itself. subsreg is then cleared, so none of the checks below apply and the
			// method returns true.
			string subsreg = objContext.SubjectRegistrationClass;
			string diag = objContext.DiagramRegistrationClass;
			if (diag != null && diag.Equals(subsreg)) 
			{
				subsreg = null;
			}
			// A pattern element cannot itself be the target of a new pattern.
			if (subsreg != null && "Pattern".Equals(subsreg))
			{
				return false;
			}
			// Any other named subject must not be a library element, and its metadata must allow
			// child nodes or outgoing links.
			if (subsreg != null && subsreg.Length > 0)
			{
				if (LibraryUtils.IsLibraryElement(objContext.Subject))
				{
					return false;
				}
				if (!checkChild(ModelSearchHelper.GetEntity(objContext.Subject)))
				{
					return false;
				}
			}
			return true;
		}

        private bool checkChild(Entity entity)
        {
            // An entity with no metadata is rejected. Otherwise at least one of the child node
            // list or the outgoing link list must be non-null and non-empty.
            OpenAPI3.Model.Elements.MetaInfo info = ModelAccess.getInstance().getMetaInfo(entity);
            if (info == null)
            {
                return false;
            }
            return (info.ChildNodes != null && info.ChildNodes.Length > 0)
                || (info.OutgoingLinks != null && info.OutgoingLinks.Length > 0);
        }

		private bool checkContainer(string diagram, string meta, Entity collection)
        {
			PatternRegistryFilter filter = new PatternRegistryFilter();
			if (diagram != null && diagram.Length > 0) 
			{
				filter.SetCondition("diagram", diagram);
			}
			if (meta != null && meta.Length > 0) 
			{
				filter.SetCondition("shapetype", meta);
			}
			if (LibraryUtils.IsLibraryElement(collection))
			{
				filter.SetCondition("goal", PatternGoal.Design);
			}
			filter.SetCondition("enabled", true);
			return PatternRegistryAccess.PatternRegistry.HasItems(filter);
		}

		/// <summary>
		/// Verified action state for item menu.
		/// </summary>
		public override bool CanApply(IActionContext context)
		{
			bool result = false;
			// The license is checked before the base check. A null subject keeps the result false
			// even when both checks pass.
			if (LicenseManagerAccess.LicenseManager.IsFeatureAllowed("license.pattern.apply") && base.CanApply(context))
			{
				Element subject = context.Subject;
				if (subject != null) 
				{
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Process action for item menu.
		/// </summary>
		/// <param name="context">context of execution</param>
		public override bool Apply(IActionContext context)
		{
			if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
			{
				Tracer.Trace(Tracer.INFO, "CreateByPatternAction.DoApply", " Subj="+context.SubjectRegistrationClass);
			}
			// Apply re-runs CanApply itself, so the license and subject rules still hold when
			// Apply is called directly; it returns true only when the wizard was started.
			if (CanApply(context))
			{
				PatternManager.RunPatternWizard(context, PatternCategory.Unused);
				return true;
			}
			return false;
		}

        #endregion
    }
}
