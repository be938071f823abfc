namespace Elrevia.SCI.Impl.MSIL
{
	using System;
	using System.Collections;
	using Elrevia.SCI.Impl.Common.Instantiations;
	using System.Reflection;
	using Elrevia.SCI;

	/// <summary>
	/// Summary description for ClsInheritanceListLib.
	/// </summary>
	/// 


	[Serializable]
	internal class ClsInheritanceListLib : SciInheritanceList
	{
		/// <summary>
		/// The class whose base type or interfaces this list describes.
		/// </summary>
		private ClsClassLib _inheritor;
		private bool _isImplementation;
		private ArrayList _inheritances;

		public ClsInheritanceListLib(ClsClassLib inheritor, bool isImplementation, Type t)
		{
			_inheritor = inheritor;
			_isImplementation = isImplementation;
			// The list is built once at construction; later reads return copies of it.
			_inheritances = newInheritances(t);
		}

		public ClsClassLib Inheritor
		{
			get
			{
				return _inheritor;
			}
		}

		private ArrayList newInheritances(Type t)
		{
			ArrayList result = new ArrayList();

			// An implementation list holds the interfaces a non-interface type implements itself;
			// a base list holds the base class, or for an interface its base interfaces.
			if (_isImplementation)
			{
				if (_inheritor.Kind != SciElementKind.Interface) 
				{
					Type[] ifs = t.GetInterfaces();
					for(int i = 0; i < ifs.Length; ++i)
					{
						try
						{
							if (ClsProjectLibrary.IsNotVisibleOutsideAssemblyHidden) 
							{
								if (!ClsProjectLibrary.IsVisibleOutsideAssembly(ifs[i])) 
								{  continue;  }
							}
							// An abstract class maps every interface it lists to itself; Mono's runtime crashes
							// mapping one whose methods it leaves abstract (mscorlib's Type : _Type).
							if (!t.IsInterface && !t.IsAbstract)
							{
								InterfaceMapping iMap = t.GetInterfaceMap(ifs[i]);
								// Interfaces whose mapping targets a different type are skipped,
								// so only those this type itself maps are listed.
								if (iMap.TargetType != t)
								{  continue;  }
							}
							// Interfaces already implemented by the base type are skipped too, abstract or not,
							// so inherited ones are not listed as this type's own.
							if (null != t.BaseType && ifs[i].IsAssignableFrom(t.BaseType))
							{  continue;  }

							result.Add(new ClsInheritanceLib(this, ifs[i]));
						}
						catch
						{
							
						}// This exception occurs when no implementation is found that 
							// corresponds to this interface (in GetInterfaceMap())
							// I dont wanna know about loadable and private interfaces implemented
							// on this type. just ignore
					}
				}
				else
				{
					return result;// empty collection
				}
			}
			else
			{
				if (_inheritor.Kind == SciElementKind.Interface)
				{
					Type[] ifs = t.GetInterfaces();
					for(int i = 0; i < ifs.Length; ++i)
					{
						try
						{
							if (ClsProjectLibrary.IsNotVisibleOutsideAssemblyHidden) 
							{
								if (!ClsProjectLibrary.IsVisibleOutsideAssembly(ifs[i])) 
								{  continue;  }
							}
							if (!t.IsInterface)
							{
								InterfaceMapping iMap = t.GetInterfaceMap(ifs[i]);
								if (iMap.TargetType != t)
								{  continue;  }
							}
							result.Add(new ClsInheritanceLib(this, ifs[i]));
						}
						catch
						{ // This exception occurs when no implementation is found that 
							// corresponds to this interface (in GetInterfaceMap())
							// I dont wanna know about loadable and private interfaces implemented
							// on this type. just ignore
						}
					}
				}
				else
				{
					// Object and interface types have no base type, which gives an empty list.
					if (null != t.BaseType)
					{
						result.Add(new ClsInheritanceLib(this, t.BaseType));
					}
				}
			}
		
			return result;
		}

		internal bool Implementation
		{
			get
			{
				return _isImplementation;
			}
		}
	
		IEnumerable SciInheritanceList.Inheritences
		{
			get
			{
				// A copy is returned so callers cannot change the stored list.
				return new ArrayList(_inheritances);
			}
		}
	
		string SciInheritanceList.Text
		{
			get
			{
				ClsLibImplState.IndicateState(ImplState.NotImplemented, ImplAction.ReturnNull);
				return null;
			}
			set
			{
				if (false == AsSciInheritanceList.CanSetText(value))
					return;
				ClsLibImplState.IndicateState(ImplState.NotImplemented, ImplAction.DoNothing);
			}

		}

		bool SciInheritanceList.CanSetText(string text)
		{
			return false;
		}



		IEnumerable SciContainer.Objects
		{
			get
			{
				ClsLibImplState.IndicateState(
					ImplState.NotImplemented, ImplAction.ReturnEmptyStubEnumerable);
				return StubEmptyEnumerable.Instance;
			}
		}
		SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before)
		{
			if (!AsSciContainer.CanPaste(obj, anchor, before))
				return null;

			ClsLibImplState.IndicateState(ImplState.NotImplemented, ImplAction.ReturnNull);
			return null;
		}
		bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before)
		{
			return false;
		}

		private SciInheritanceList AsSciInheritanceList
		{
			get
			{
				return this;
			}
		}
		private SciContainer AsSciContainer
		{
			get
			{
				return this;
			}
		}
	}
}
