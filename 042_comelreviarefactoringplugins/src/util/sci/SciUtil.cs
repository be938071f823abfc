using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.SCI;

namespace com.elrevia.refactoring.plugins.util.sci
{
	/// Util methods to work with SCI
	/// 
	public class SciUtil
	{
	  /// <summary>
	  /// Checks whether aClass inherits baseCls.
	  /// If aClass can't be implemented from baseCls (for example
	  /// one class is a class and another is an interface) false is returned.
	  /// </summary>
	  /// <param name="aClass">       class that could inherit baseCls
	  /// </param>
	  /// <param name="baseCls">      inheritance baseCls
	  /// </param>
	  /// <param name="checkDeepInheritance">
	  /// </param>
	  public static bool isInheritor(SciClass aClass, SciClass baseCls, bool checkDeepInheritance)
	{
		return isInheritor(aClass, baseCls, checkDeepInheritance, null);
	}
	
	
	
	/// <summary>
	/// Checks whether aClass inherits baseCls.
	/// If aClass can't be implemented from baseCls (for example
	/// one class is a class and another is an interface) false is returned.
	/// </summary>
	/// <param name="aClass">       class that could inherit baseCls
	/// </param>
	/// <param name="baseCls">      inheritance baseCls
	/// </param>
	/// <param name="checkDeepInheritance">
	/// </param>
	/// <param name="baseClasses">  list of analyzed base classes</param>
		public static bool isInheritor(SciClass aClass, SciClass baseCls, bool checkDeepInheritance, List<SciClass> baseClasses)
		{

			// A null class on either side is never an inheritor.
			if (aClass == null || baseCls == null)
			{
				return false;
			}
			// An interface can only inherit from an interface; an interface tested against a class is always
			// false.
			if (aClass.Kind != SciElementKind.TIP_CLASS && baseCls.Kind == SciElementKind.TIP_CLASS)
			{
				return false;
			}

			IEnumerable inheritances = null;

			// To optimize looking for a special kinded inheritance sets
			if (aClass.Kind == SciElementKind.TIP_CLASS && baseCls.Kind != SciElementKind.TIP_CLASS)
			{
				// implementation case
				var implList = aClass.ImplementsList;

				if (implList != null)
				{
					inheritances = implList.Inheritences;
				}
			}
			else
			{
				inheritances = aClass.ExtendsList.Inheritences;
			}

			if (inheritances != null)
			{
				foreach (SciInheritance inh in inheritances)
				{
					if (baseCls.Equals(inh.ReferencedElement))
						return true;
				}
			}
			
		
			// Without the deep check only direct inheritance is tested.
			if (!checkDeepInheritance)
				return false;
		
			// We are checking not only direct children.
			return isInheritor(aClass, baseCls, baseClasses == null ? new List<SciClass>() : baseClasses);

		}


		private static bool isInheritor(SciClass aClass, SciClass baseCls, List<SciClass> baseClasses)
		{
			// check whether one of extension classes inherits children
			
			var extList = aClass.ExtendsList;

			foreach (SciInheritance inh in extList.Inheritences) {
				SciClass superClass = inh.ReferencedElement as SciClass;

				// Already visited classes are skipped, so a cyclic or diamond hierarchy ends.
				if (superClass != null && !baseClasses.Contains(superClass)) {
					// Each super class is first checked for direct inheritance and only then
					// walked deeper.
					if (isInheritor(superClass, baseCls, false)) {
						// check whether a super class children is the one we search for

						if (!baseClasses.Contains(superClass)) {
							baseClasses.Add(superClass);
						}

						return true;
					}

					if (!baseClasses.Contains(superClass)) {
						baseClasses.Add(superClass);
					}
					// check whether on of super classes children is the one we search for
					
					if (isInheritor(superClass, baseCls, baseClasses)) {
						return true;
					}
				}
			}

			// Implemented types are walked only in the class-against-interface case, matching the
			// direct check above.
			if (aClass.Kind == SciElementKind.TIP_CLASS && baseCls.Kind != SciElementKind.TIP_CLASS) {
				// implementation case
				var implList = aClass.ImplementsList;

				if (implList != null) {
					var implements = implList.Inheritences;

					foreach (SciInheritance impl in implements) {
						SciClass iface = impl.ReferencedElement as SciClass;

						if (iface != null && !baseClasses.Contains(iface)) {
							if (isInheritor(iface, baseCls, false)) {
								return true;
							}

							baseClasses.Add(iface);
							
							if (isInheritor(iface, baseCls, baseClasses)) {
								return true;
							}
						}
					}
				}
			}

			return false;
		}
		
		
		/// Search some class inside some container
		/// 
		/// <param name="container">SciContainer that holds the class
		/// </param>
		/// <param name="name">    a desired class name
		/// </param>
		/// <returns> found class or null if not found
		/// </returns>
		public static SciClass findClassByName(SciContainer container, System.String name)
		{
			// Only direct objects of the container are checked and the first name match wins;
			// nested classes are not searched.
			foreach (var obj in container.Objects) {
				if (obj is SciClass && ((SciClass) obj).Name.Equals(name)) {
					return (SciClass) obj;
				}
			}
			
			return null;
		}


		public static SciClass findClassByName(SciContainer container, SciClass aClass)
		{
			// Matching is by name only, so a same-named class from another namespace in the
			// container may be returned.
			return findClassByName(container, aClass.Name);
		}
		
		
		/// <summary>Find method inside class that have desired signature</summary>
		/// <param name="sciClass">     a SciClass where we find method
		/// </param>
		/// <param name="signature">a desired signature
		/// </param>
		/// <returns> found class method</returns>
		public static SciMember findMemberBySignature(SciClass sciClass, System.String signature)
		{
			// Signature match is exact and the first member in Members order wins; the name is not
			// compared.
			foreach (SciMember member in sciClass.Members) {
				if (member.Signature.Equals(signature))
					return member;
			}
			
			return null;
		}
		
		
		/// Find method in the class, that is signature compatible
		/// with supplied pattern member
		/// 
		/// 
		/// current parameter to search
		/// <br/>
		/// NOTE: <br/>
		/// This method in case of methods looks for pure signature (not for name and signature).
		/// 
		/// class to search method in
		/// 
		public static SciMember findMemberBySignature(SciClass sciClass, SciMember patternMember) {
			// for parameters we find method with the same signaure
			if (patternMember.Kind == SciElementKind.TIP_PARAMETER || patternMember.Kind == SciElementKind.TIP_VARIABLE)
			{
				return findMemberBySignature(sciClass, patternMember.Signature);
			}

			IEnumerable membersEnumMain;

			if (patternMember is SciField)
			{
				// Fields are searched in Fields only; all other members are searched in Members
				// with both name and signature compared.
				membersEnumMain = sciClass.Fields;
			}
			else
			{
				membersEnumMain = sciClass.Members;
			}
			
			foreach (SciMember member in membersEnumMain)
			{
				if (member.Name.Equals(patternMember.Name) && member.Signature.Equals(patternMember.Signature))	
				{
					return member;
				}
			}
			
			return null;
		}
		
		
		/// Find method inside class that have desired signature
		/// 
		/// 
		/// a SciClass where we find method
		/// 
		/// a desired signature
		/// 
		/// search in base classes too
		/// 
		/// found class method
		/// 
		public static SciMember findMemberBySignature(SciClass sciClass, System.String signature, bool searchInBaseClasses)
		{
			if (!searchInBaseClasses)
				return findMemberBySignature(sciClass, signature);
			else
				return findMemberBySignature(sciClass, signature, new ArrayList());
		}
		
		
		/// Find method inside class that have desired signature
		/// 
		/// 
		/// a SciClass where we find method
		/// 
		/// a desired signature
		/// 
		/// found class method
		private static SciMember findMemberBySignature(SciClass sciClass, System.String signature, System.Collections.ArrayList scannedClasses)
		{
			// A class already scanned yields null, ending cycles in the hierarchy.
			if (scannedClasses.Contains(sciClass))
				return null;
			
			SciMember member = findMemberBySignature(sciClass, signature);
			if (member != null)
				return member;
		
			// The class is marked only after its own members have been checked.
			scannedClasses.Add(sciClass);
			
			// the method is not found in the class itself, so we will find for it in the class base classes
			

			var toInherit = sciClass.ExtendsList.Inheritences;

			foreach (SciInheritance impl in toInherit)
			{
				// A referenced element that is not a SciClass makes this cast throw; a null one is
				// skipped.
				var toScan = (SciClass) impl.ReferencedElement;

				if (toScan != null)
				{
					member = findMemberBySignature(toScan, signature, scannedClasses);
					if (member != null)
					{
						return member;
					}
				}
			}

			if (sciClass.ImplementsList != null)
			{
				toInherit = sciClass.ImplementsList.Inheritences;
				foreach (SciInheritance impl in toInherit)
				{
					var toScan = (SciClass) impl.ReferencedElement;

					if (toScan != null)
					{
						member = findMemberBySignature(toScan, signature, scannedClasses);
						if (member != null)
						{
							return member;
						}
					}
				}
			}
			
			// Here member is always null, since every match returned earlier.
			return member;
		}

		
		/// Find method in the class or in the base classes, that is signature compatible
		/// with supplied pattern member
		/// 
		/// 
		/// current parameter to search
		/// 
		/// search in base classes too
		/// 
		/// class to search method in
		/// 
		public static SciMember findMemberBySignature(SciClass sciClass, SciMember patternMember, bool searchInBaseClasses)
		{
			if (!searchInBaseClasses)
				return findMemberBySignature(sciClass, patternMember);
			else
				return findMemberBySignature(sciClass, patternMember, new ArrayList());
		}
		
		
		/// Find method in the class or in the base classes, that is signature compatible
		/// with supplied pattern member
		/// 
		/// 
		/// current parameter to search
		/// 
		/// NOTE: <br/>
		/// This method in case of methods looks for pure signature (not for name and signature).
		/// 
		/// class to search method in
		/// 
		/// 
		/// list of in fact non-important scanned classes
		/// 
		private static SciMember findMemberBySignature(SciClass sciClass, SciMember patternMember, ArrayList scannedClasses)
		{
			// Same cycle guard as the signature-string overload.
			if (scannedClasses.Contains(sciClass))
				return null;
			
			SciMember member = findMemberBySignature(sciClass, patternMember);
			if (member != null)
				return member;
		
			scannedClasses.Add(sciClass);
			
			// the method is not found in the class itself, so we will find for it in the class base classes
			

			var toInherit = sciClass.ExtendsList.Inheritences;

			foreach (SciInheritance impl in toInherit)
			{
				var toScan = (SciClass) impl.ReferencedElement;

				if (toScan != null)
				{
					member = findMemberBySignature(toScan, patternMember, scannedClasses);
					if (member != null)
					{
						return member;
					}
				}
			}

			if (sciClass.ImplementsList != null)
			{
				toInherit = sciClass.ImplementsList.Inheritences;
				foreach (SciInheritance impl in toInherit)
				{
					var toScan = (SciClass) impl.ReferencedElement;

					if (toScan != null)
					{
						member = findMemberBySignature(toScan, patternMember, scannedClasses);
						if (member != null)
						{
							return member;
						}
					}
				}
			}
			
			return member;
		}
		
		
		/// Find attribute inside class by given name
		/// 
		/// 
		/// a SciClass where we should find attribute
		/// 
		/// a name of attribute we search for
		/// 
		/// found attribute
		public static SciField findAttributeByName(SciClass sciClass, System.String name)
		{
			foreach (SciField attr in sciClass.Fields)
			{
				if (attr.Name.Equals(name))
					return attr;
			}
			
			return null;
		}



		/// <summary>
		/// Returns the call where the reference is the called function, directly or as the member
		/// of a member access; otherwise null.
		/// </summary>
		public static SciFunctionCallExpression getFunctionCallFromReference(SciReferenceExpression referenceExpression) {
			if (referenceExpression == null) {
				return null;
			}

			var parent = referenceExpression.Parent;

			// added the second condition of equality to refered function. (for an and "new an()" case)
			if (parent is SciFunctionCallExpression && ((SciFunctionCallExpression) parent).Function.Equals(referenceExpression)) {
				return (SciFunctionCallExpression) parent;
			}

			// if there is a member access expression then we should to handle diffilcut case like (new SomeClass()).a();
			if (parent is SciMemberAccessExpression) {
				var pp = parent.Parent;

				// condition of equality to refered function. (for an and "new an().anMethod())" case)
				if (pp is SciFunctionCallExpression && ((SciFunctionCallExpression) pp).Function.Equals(parent)) {
					return (SciFunctionCallExpression) pp;
				}

				return null;
			}

			return null;
		}

		/// <summary>Whether every object is of the given type; true for none.</summary>
		public static bool areAllOfClass(object[] objects, System.Type type)
		{
			foreach (object obj in objects)
			{
				if (obj == null || !type.IsInstanceOfType(obj))
					return false;
			}
			return true;
		}

		/// <summary>Sorts comparable items in their natural order.</summary>
		public static void sort(System.Array items)
		{
			System.Array.Sort(items);
		}
	}
}
