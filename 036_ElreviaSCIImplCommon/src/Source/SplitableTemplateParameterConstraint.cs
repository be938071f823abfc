/*
 * Presents the constraint on one template parameter, spread over several partial declarations, as
 * a single read-only constraint. The name and template parameter come from the first part.
 * Constraint items from all parts are merged so that matching items appear once, and each wrapper
 * holds every matching part. Reference setters on merged items throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.SCI.Impl.Common.NonSource;

namespace Elrevia.SCI.Impl.Common.Source
{
	/// <summary>
	/// Summary description for SplitableTemplateParameterConstraint.
	/// </summary>
	internal class SplitableTemplateParameterConstraint : SplitableObject<SciTemplateParameterConstraint, SciTemplate>,SciTemplateParameterConstraint
	{
		internal SplitableTemplateParameterConstraint(SciTemplate owner)
			: base(owner)
		{
		}

		/// <summary>
		/// Looks the name up in the owner's parameter list with case-sensitive string equality, and
		/// returns null when no parameter matches.
		/// </summary>
		SciTemplateNonSpecializedParameter SciTemplateParameterConstraint.TemplateParameter
		{
			get
			{
				string name = parts[0].TemplateParameterName;
				foreach (SciTemplateNonSpecializedParameter tp in owner.TemplateParameterList.Parameters)
				{
					if (tp.Name.Equals(name))
						return tp;
				}
				return null;
			}
		}

		string SciTemplateParameterConstraint.TemplateParameterName
		{
			get
			{
				return parts[0].TemplateParameterName;
			}
		}
		/// <summary>
		/// Stays null until ConstraintItems is first read.
		/// </summary>
		private List<SplitableTemplateParametersConstraintItem> constraintsItems;

		IEnumerable SciTemplateParameterConstraint.ConstraintItems
		{
			get
			{
				// The items are merged once on first read and then cached, so parts added
				// afterwards are not reflected.
				if (constraintsItems == null)
				{
					constraintsItems = new List<SplitableTemplateParametersConstraintItem>();
					foreach (SciTemplateParameterConstraint src in parts)
					{
						foreach (SciTemplateConstraintItem sciTci in src.ConstraintItems)
						{
							SplitableTemplateParametersConstraintItem sa = Find(sciTci, constraintsItems);
							if (sa == null)
							{
								sa = new SplitableTemplateParametersConstraintItem(this);
								constraintsItems.Add(sa);
							}
							sa.AddPart(sciTci);
						}
					}
				}

				return constraintsItems;
			}
		}

		/// <summary>
		/// TYPE items match on an equal referenced element, while every other kind matches on kind
		/// alone. A TYPE item whose reference is unresolved never matches and gets its own wrapper.
		/// Example: one part constraining to type X and another to types X and Y yield two
		/// wrappers, X holding two parts and Y holding one.
		/// </summary>
		private SplitableTemplateParametersConstraintItem Find(SciTemplateConstraintItem tci, List<SplitableTemplateParametersConstraintItem> items)
		{
			SciElement referenced = null;
			if (tci.Kind == SciTemplateConstraintItemKind.TYPE)
			{
				referenced = tci.ReferencedElement;
				if (referenced == null)
					return null;
			}

			foreach (SplitableTemplateParametersConstraintItem item in items)
			{
				SciTemplateConstraintItem candidate = item;
				if (candidate.Kind != tci.Kind)
					continue;
				if (tci.Kind == SciTemplateConstraintItemKind.TYPE)
				{
					SciElement candidateElement = candidate.ReferencedElement;
					if (!referenced.Equals(candidateElement))
						continue;
				}
				return item;
			}
			return null;
		}

		/// <summary>
		/// A merged constraint item whose kind, flag and target come from its first part. Its
		/// reference text is null, it cannot be retargeted, and its owner is the merged constraint.
		/// </summary>
		class SplitableTemplateParametersConstraintItem : SplitableObject<SciTemplateConstraintItem, SciTemplateParameterConstraint>,
			SciTemplateConstraintItem, SciReference
		{
			internal SplitableTemplateParametersConstraintItem(SciTemplateParameterConstraint owner)
				: base(owner)
			{

			}

			SciTemplateConstraintItemKind SciTemplateConstraintItem.Kind
			{
				get
				{
					return parts[0].Kind;
				}
			}

			bool SciTemplateConstraintItem.IsImplements
			{
				get
				{
					return parts[0].IsImplements;
				}
			}

			SciElement SciReference.ReferencedElement
			{
				get
				{ 
					return parts[0].ReferencedElement;
				}
				set
				{
					throw new Exception("The method or operation is not implemented.");
				}
			}

			bool SciReference.CanSetReferencedElement(SciElement element)
			{
				return false;			
			}

			string SciReference.ReferenceText
			{
				get
				{
					return null;
				}
				set
				{
					throw new Exception("The method or operation is not implemented.");
				}
			}

			bool SciReference.CanSetReferenceText(string text)
			{
				return false;
			}

			SciObject SciReference.Owner
			{
				get
				{
					return owner;
				}
			}

			private SciTemplateConstraintItem AsSciTemplateConstraintItem
			{
				get
				{
					return this;
				}
			}

			private SciReference AsSciReference
			{
				get
				{
					return this;
				}
			}
		}

		SciTemplate SciTemplateParameterConstraint.Owner
		{
			get
			{
				return owner;
			}
		}

		private SciTemplateParameterConstraint AsSciTemplateParameterConstraint
		{
			get
			{
				return this;
			}
		}
	}
}
