using System;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.SCI;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.ModelPerformers.Basics;

namespace Elrevia.Together.ModelPerformers
{
  //performers which perform find element
  //possible result of find of sci element: code element, child wrapper, link wrapper, which is represented by model entity
  //method to find element by uin (e.g. node_class) and against the name (e.g. class_1)
  public class FindSciProjectPerformer : BasicFindElementPerformer
  {
    #region Getting UNDescriptor
    /// <summary>
    /// While set, project lookups return null without searching. The flag is read outside the lock,
    /// so a call already past that check still finishes.
    /// </summary>
    private static bool ourLockedFlag = false;
    private static object ourLockedLock = new object();
    internal static void block()
    {
      lock (ourLockedLock)
      {
        ourLockedFlag = true;
      }
    }

    internal static void unblock()
    {
      lock (ourLockedLock)
      {
        ourLockedFlag = false;
      }
    }

    protected override UniqueNameDescriptor FindElement(string uin)
    {
      UniqueNameDescriptor result = null;

      if (!ourLockedFlag)
      {
        lock (ourLockedLock)
        {
          // extract host project name from uin
          String host;
          // Only the host part of the uin matters here; the qualified name is dropped.
          UniqueNameUtil.convertUin2Qualified(uin, out host);

          //find model project in loaded sci model; search also project dependencies (used only)
          SciProject foundProject = null;
          if (host != null)
          {
            //find model project
            foreach (SciProject proj in SciModelAccess.Model.Projects())
            {
              if (proj.Name == host)
              {
                foundProject = proj;
                break;
              }
            }

            //search project dependencies (used only)
            if (foundProject == null)
            {
              foreach (SciProject proj in SciModelAccess.Model.Projects())
              {
                foreach (SciProject sciProject in SciModelAccess.Model.GetDependencies(proj))
                {
                  if (sciProject.Kind == SciProjectKind.USED &&
                    sciProject.Name == host)
                  {
                    foundProject = sciProject;
                    break;
                  }
                }//for detailed

                if (foundProject != null)
                  break;
              }//for main
            }
          }//if

          Element me = ModelAccess.getInstance();
          // No descriptor is made without a model instance, even for a matched project.
          if (me != null && foundProject != null)
          {
            result = SciUinDescriptorAdapter.CreateProjectUNDescriptor(foundProject);
          }
        }
      }

      return result;
    }
    #endregion
    /// <summary>
    /// Lookup by fqn is not offered for projects, so it always yields null.
    /// </summary>
    protected override UniqueNameDescriptor FindElementByFqn(string fqn,
            Element[] scopes)
    {
      return null;
    }

    #region model connection
    protected override void bindModelElement(Entity entity)
    {
      SciUtils.BindNodeWithModel(entity);
    }


    #endregion

    private Entity createEntityTemplate(Entity container, SciProject wrappee)
    {
      Entity newEntity = container.getModel().createEntityTemplate();
      ((Element)newEntity).setObjectPropertyValue("SciElement", wrappee);

      return newEntity;
    }
  }
}
