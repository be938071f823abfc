using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Selection;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.Actions.Context
{
	internal class ActionContextCreator: IActionContextCreator
	{
		public ActionContextCreator() 
		{
		}

		public IActionContext CreateContext(ActionUseArea enArea, Element subject)
		{
			ActionContext context = new ActionContext ();
			context.SetParameter("$usearea", enArea);
			context.SetParameter("$subject", subject);
			return context;
		}

		public IActionContext CreateContext(ActionUseArea enArea, bool putSelectionAsSubjects)
		{
         ActionContext context = new ActionContext();
         context.SetParameter("$usearea", enArea);

         if (putSelectionAsSubjects)
         {
            ISelection safeSelection = SelectionManagerAccess.Manager.ActiveContextSelection;
            if (safeSelection != null)
            {
               SetSubjectData(context, safeSelection);
            }
			}

		return context;
		}

		public IActionContext CreateContext(ActionUseArea enArea, Hashtable htParams)
		{
			ActionContext context=CreateContext(enArea, true) as ActionContext;
			if (context.UseArea != ActionUseArea.CONTEXT) {
				IDictionaryEnumerator iEnum=htParams.GetEnumerator();
				while (iEnum.MoveNext()) {
					String key=iEnum.Key as String;
					if (!context.HasParameter(key))
						context.SetParameter (key, iEnum.Value);
				}
			}
			return context;
		}

      public void AddContextParameters(IActionContext context, Hashtable htParams)
      {
        ActionContext actionContext = context as ActionContext;
        if (actionContext != null)
        {
          IDictionaryEnumerator iEnum=htParams.GetEnumerator();
          while (iEnum.MoveNext())
          {
            String key=iEnum.Key as String;
            actionContext.SetParameter (key, iEnum.Value);
          }
        }
      }

      public void AddContextParameter(IActionContext context, string paramName, object paramValue)
      {
        if (paramName == null)
        {
          return;
        }
        ActionContext actionContext = context as ActionContext;
        if (actionContext != null)
        {
          actionContext.SetParameter(paramName, paramValue);
        }
      }

      public IActionContext CreateDiagramContextForToolbox(ReferenceCollection diagram)
		{
			ActionContext context=new ActionContext();
			//We init the Use Area as TOOLBOX since we may have to specialize the toolbar for a specific diagram 
			//(for example we should not have the same toolbar for a use case diagram and a statechart)
			context.SetParameter("$usearea",ActionUseArea.TOOLBOX);

			if (diagram!=null) 
			{
				string diagramRegistrationClass = diagram.getPropertyValue("$registrationClass");
				context.SetParameter("$diagramRegistrationClass",diagramRegistrationClass);
				
				//IGE_D714 We now pass the diagram as a subject parameter. This is useful to ensure that diagram associated actions are only
				//visible in certain diagrams.. The previous mechanism based on the diagram registration class but it was not enough.. For example
				//We want to provide a toolbox action for creating associations in a use case diagram but not in class diagram.. However, for that
				//we needed an "underlying" class diagram that creates a toolbar without the association action and finally we obtain the merged toolbar
				//only in the use case diagram.
				context.SetParameter("$diagram", diagram);
			}
			return context;
		}

		public IActionContext CreateUnmodifiableContext(IActionContext context)
		{
			return ((ActionContext)context).Clone(false);
		}

		public IActionContext CreateContext(IActionContext context)
		{
			return ((ActionContext)context).Clone(true);
		}

      private void SetSubjectData(ActionContext context, ISelection selection)
      {
         ArrayList subjects = new ArrayList();
         //Selected ids do not contain relationline heads/tails so no need to exclude them
         IIdEnumerator idEnumerator = selection.SelectedElementIds.IdEnumerator;
         while (((IEnumerator)idEnumerator).MoveNext())
         {
            int id = idEnumerator.CurrentId;
            Element subject = ModelAccess.getInstance().findElement(id);
            if ((subject != null) && (!subject.isDeleted()))
            {
               // add if entity or other ref but property ref
               if (((subject is Entity))||
                  (!((Reference)subject).IsPropertyReference))
               {
                  subjects.Add(subject);
               }
            }
         }
         if (subjects.Count >0)
            context.SetParameter ("$subjects", new ElementCollection(subjects));
      }
	}
}
