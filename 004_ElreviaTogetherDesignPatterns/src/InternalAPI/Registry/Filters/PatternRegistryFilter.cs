/*
 * Decides whether a pattern registry item passes a set of named conditions. The base class feeds
 * each stored condition into CheckCondition, which reads the matching property of the item and
 * compares it with the condition value, and the first failing condition ends the check. Most cases
 * cast the stored value to a fixed type, so each condition must be set with the value type its
 * name expects.
 */
using System;
using Elrevia.Together.DesignPatterns.Core.Registry;

namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry.Filters
{
    /// <summary>
    /// Enhances the abstract universal filter class by mapping condition names
    /// to the item under consideration. We can now provide any condition over
    /// the registry item's properties.
    /// </summary>
    internal class PatternRegistryFilter : AbstractUniversalFilter, IPatternRegistryFilter
    {
        #region IPatternRegistryFilter Members

        public bool CanPass(IPatternRegistryItem objItem)
        {
            // With no conditions set, Check returns true without looking at the item, so even an
            // item with Removed status passes.
            return Check(objItem);
        }

        #endregion

        #region AbstractUniversalFilter Override
        protected override bool CheckCondition(object objSubject, string sConditionName, object objConditionValue)
        {
            bool blnResult = false;
            PatternRegistryItem objItem = objSubject as PatternRegistryItem;

            // A removed item fails whatever condition is evaluated, so it is rejected whenever at
            // least one condition is set.
            if (objItem.HasStatus(PatternStatus.Removed))
            {
                return false;
            }

            switch (sConditionName)
            {
                #region pattern category
                case "category":
                    blnResult = objItem.Category == (PatternCategory)objConditionValue;
                    break;
                #endregion        
                #region pattern default
                case "default":
                    // The unboxing cast throws InvalidCastException if the condition was set with
                    // a non-bool value, for example the string "true".
                    blnResult = objItem.IsDefault == (bool)objConditionValue;
                    break;
                #endregion        
                #region pattern enabled
                case "enabled":
                    blnResult = objItem.Enabled == (bool)objConditionValue;
                    break;
                #endregion
                #region supported diagram types
                case "diagram":
                    // The value is one diagram shapetype or a comma-separated list, and a list
                    // passes if the item supports any entry. For example, "A,B" checks "A" and
                    // "B". Entries are not trimmed, and a string whose only comma is at index 0 is
                    // checked whole.
                    string sDiagramList = (string)objConditionValue;
                    // check if diagram is possibly listed as list of diagrams...
                    if (sDiagramList.IndexOf(',') <= 0)
                    {
                        blnResult = objItem.IsSupportedDiagram(sDiagramList);
                    }
                    else 
                    {
                        // it is, so break them into individual parts and check the while list
                        string[] aConditionValues = sDiagramList.Split(",".ToCharArray());
                        for (int i = 0; i < aConditionValues.Length; i++)
                        {
                            blnResult |= objItem.IsSupportedDiagram(aConditionValues[i]);
                        }
                    }

                    break;
                #endregion
                #region pattern goal
                case "goal":
                    blnResult = objItem.Goal == (PatternGoal)objConditionValue;
                    break;
                #endregion
                #region specific language patterns 
                case "language":
                    // Items not tied to a language pass for any language value, and only
                    // language-specific items are tested against the given name.
                    if (objItem.IsLanguageSpecific == false) // generic are OK
                    {
                        blnResult = true;
                        break;
                    }
                    // wait for language specific...
                    blnResult = objItem.IsSupportLanguage((string)objConditionValue);
                    break;
                case "languagespecific":
                    // This filters on the flag itself: true keeps only language-specific items,
                    // and false keeps only generic ones.
                    blnResult = objItem.IsLanguageSpecific == (bool)objConditionValue;
                    break;
                #endregion
                #region connect shortcuts
                case "connect":
                    // An item counts as connected when the shortcut registry holds a shortcut
                    // under its UPID. The first access may load both registries.
                    IPatternShortcutItem objShortcut =  PatternRegistryAccess.ShortcutRegistry.Find(objItem.UPID);
                    // Presence is compared with the wanted flag: true keeps items that have a
                    // shortcut, and false keeps items without one.
                    blnResult = (objShortcut != null) == (bool)objConditionValue;
                    break;
                #endregion
                #region source shape type
                case "shapetype":
                    // The same single-or-list rule as "diagram" applies: a list passes if the item
                    // supports any entry.
                    string sShapetypeList = (string)objConditionValue;
                    // check if shapetype is possibly listed as list of shapetypes...
                    if (sShapetypeList.IndexOf(',') <= 0)
                    {
                        blnResult = objItem.IsSupportedShapetype(sShapetypeList);
                    }
                    else 
                    {
                        // it is, so break them into individual parts and check the while list
                        string[] aConditionValues = sShapetypeList.Split(",".ToCharArray());
                        for (int i = 0; i < aConditionValues.Length; i++)
                        {
                            blnResult |= objItem.IsSupportedShapetype(aConditionValues[i]);
                        }
                    }
                    break;
                case "createdshapetype":
                    // This matches a shapetype the item creates, unlike the source shapetypes
                    // checked by "shapetype", and accepts one name only, with no list splitting.
                    blnResult = objItem.IsCreatedShapetype((string)objConditionValue);
                    break;

                #endregion
                #region pattern type
                case "type":
                    blnResult = objItem.Type == (PatternType)objConditionValue;
                    break;
                #endregion
                #region destination shape type
                case "destinationshapetype":
                    // Expects exactly three strings: the source shapetype, the destination
                    // shapetype and the diagram shapetype, in that order.
                    string[] aShapetypeLists = objConditionValue as string[];
                    if (aShapetypeLists == null || aShapetypeLists.Length != 3)
                    {
                        // A malformed value is logged as a warning and rejects the item instead of
                        // throwing.
                        Tracer.Trace(Tracer.WARNING, string.Format(
                        "The value of a PatternRegistryFilterCondition.DESTINATION condition must be a one-dimensional string array with three items inside."));
                        return false;
                    }

                    string sSourceShapetype = aShapetypeLists[0];
                    string sDestinationShapetype = aShapetypeLists[1];
                    string sDiagramShapetype = aShapetypeLists[2];

                    // handling for Note and Image links
                    if (sSourceShapetype == "Note" || sDestinationShapetype == "Note")
                    {
                        // A Note link joins a Note to a different shapetype. When both ends are
                        // Note, this shortcut does not apply and the meta info rules below decide.
                        if (sSourceShapetype != sDestinationShapetype
                            && objItem.IsCreatedShapetype("Note Link"))
                        {
                            return true;
                        }
                    }

                    if (sSourceShapetype == "Image Node" ||
                        sSourceShapetype == "Image Point" ||
                        sDestinationShapetype == "Image Node" ||
                        sDestinationShapetype == "Image Point")
                    {
                        // Image ends get the same treatment: the ends must differ and the item
                        // must create "Image Link".
                        if (sSourceShapetype != sDestinationShapetype
                            && objItem.IsCreatedShapetype("Image Link"))
                        {
                            return true;
                        }
                    }

                    // get the MetaInfo for the current diagram shapetype and check 
                    // the every link metaclass for valid destination metaclass
                    Elrevia.Together.OpenAPI3.Model.Elements.MetaInfo objMetaInfo = Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().getMetaInfo(sSourceShapetype, sDiagramShapetype);
                    // Without meta info or outgoing links for the source in this diagram, there is
                    // no link the item could create, so the item fails.
                    if (objMetaInfo == null ||
                        objMetaInfo.OutgoingLinks == null ||
                        objMetaInfo.OutgoingLinks.Length == 0)
                    {
                        return false;
                    }

                    int iOutgoingLinksCount = objMetaInfo.OutgoingLinks.Length;
                    // retrieve possible outgoing links
                    for (int i = 0; i < iOutgoingLinksCount; i++)
                    {
                        // An outgoing link counts only if this item creates it. Its destination
                        // list is then searched for an exact, case-sensitive match.
                        string sOutgoingLink = objMetaInfo.OutgoingLinks[i];

                        // test if outgoing link is supported
                        if (objItem.IsCreatedShapetype(sOutgoingLink))
                        {
                            // retrieve listed destinations...
                            string[] aDestinations = objMetaInfo.getLinkDestinations(sOutgoingLink);
                            int iDestinationsCount = aDestinations.Length;

                            for (int j = 0; j < iDestinationsCount; j++)
                            {
                                // ...and compare to given destination
                                if (aDestinations[j] == sDestinationShapetype)
                                {
                                    // Returns directly rather than through blnResult, because one
                                    // created link that reaches the destination is enough.
                                    return true;
                                }
                            }
                        }
                    }

                    return false;
                #endregion
                // An unrecognised condition name leaves blnResult false, so a filter holding such
                // a condition rejects every item.
                default:
                    break;
            }
            return blnResult;
        }

        #endregion

    }
}
