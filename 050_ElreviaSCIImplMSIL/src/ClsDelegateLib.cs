/*
 * Models a reflected delegate type as a class that also carries a function signature. After the
 * base class initializes it, the parameter list and return type are taken from the delegate's
 * Invoke method; the return type cannot be changed.
 */
using System;
using System.Reflection;

namespace Elrevia.SCI.Impl.MSIL
{
	[Serializable]
	internal class ClsDelegateLib : ClsClassLib, SciDelegate
	{
		#region Constructors

		internal ClsDelegateLib(ClsObjectLibSite site, System.Type t, ClsClassLib outerClass)
			: base(site, t, outerClass)
		{
		}

		#endregion

		#region Access Inherited From ClassLibrary

		#region From Class

		protected internal override void Initialize(System.Type t)
		{
			// Base initialization runs first; the Invoke method is then found by name among public
			// members.
			base.Initialize(t);

			MethodInfo m = t.GetMethod(DELEGATE_INVOKE_METHOD_NAME);

			// Both values come from the same Invoke method.
			parameters = new ClsDelegateParameterListLib(Site, this, m);
			type = new ClsTypeLib(Site, this, m.ReturnType);
		}

		#endregion

		#region From Type

		internal override void RestoreSite(ClsObjectLibSite site)
		{
			// Parameters are restored before the base class restores the rest.
			foreach (ClsObjectLib oli in parameters.Params)
			{
				oli.RestoreSite(site);
			}

			base.RestoreSite(site);
		}

		#endregion
		#endregion

		#region String Constants

		private const string DELEGATE_INVOKE_METHOD_NAME = "Invoke";

		#endregion

		#region Implementation SciDelegate

		SciParameterList SciDelegate.ParameterList
		{
			get
			{
				return parameters;
			}
		}

		SciType SciDelegate.ReturnType
		{
			get
			{
				return type;
			}
			// Assignments are ignored.
			set
			{
			}
		}

		bool SciDelegate.CanSetReturnType(SciType type)
		{
			return false;
		}
		#endregion

		#region Member Variables

		ClsDelegateParameterListLib parameters;
		SciType type;

		#endregion

		#region Interface Casters

		private SciDelegate AsSciDelegate
		{
			get
			{
				return this;
			}
		}

		#endregion
	}
}
