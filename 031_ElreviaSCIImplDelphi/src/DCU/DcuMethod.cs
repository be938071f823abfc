/*
 * Models a method, constructor or destructor of a compiled unit, with the kind passed in by the
 * creator. Parameters and the return type are fetched from the helper once, on first use, and the
 * signature is cached through a weak reference.
 */
using System;
using System.Collections;
using Elrevia.Delphi;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common;
using SciElement = Elrevia.SCI.SciElement;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.Studio.Delphi.STAPI;

namespace Elrevia.SCI.Impl.Delphi.DCU
{
	class DcuMethod : DcuMember, SciMethod
	{
		private IDelphiSymType meth;
		private IDelphiSymType rettype;
		private IEnumerable parms;

		private Boolean inited;
		private WeakReference mySignature;
		
		internal DcuMethod( SciElementKind kind, DcuFile file, DcuObject owner, IDelphiSymbol sym, String name, IDelphiSymType meth )
			: base( file, owner, sym, name )
		{
			this.meth = meth;
			this.kind = kind;
			this.inited = false;
		}

		/// <summary>
		/// Fills parms and rettype in one helper call, guarded by inited, so repeated ReturnType or
		/// ParameterList reads do not query the helper again.
		/// </summary>
		private void GetInfo()
		{
		    if ( !inited )
            {
                file.Helper.GetMethodInfo( meth, out parms,	out rettype );
		        inited = true;
		    }
		}
		/// <summary>
		/// The signature is held through a WeakReference, so it may be collected and is then
		/// rebuilt from the helper. The helper's #ctor marker is replaced with the method's own
		/// name.
		/// </summary>
		protected internal override String GetSignature()
		{
			if ( mySignature == null )
				mySignature = new WeakReference( null ); 
			
			String value = (String)mySignature.Target;
			if ( value == null )
			{
				String s = file.Helper.GetSymbolSignature(this.Symbol);
				value = s.Replace("#ctor", this.name);
				mySignature.Target = value;
			}
			return value;
		}

		SciThrowList SciFunction.ThrowList
		{
			get
			{
				return null;
			}
		}

		bool SciFunction.StateCorrect
		{
			get
			{
				return false;
			}
		}

		SciType SciFunction.ReturnType
		{
			get
			{
				GetInfo();
				// Null when the helper reported no return type.
				if (rettype != null)
				    return new DcuType( file, this, rettype, null );
				return null;
			}
			set {}
		}

		SciParameterList SciFunction.ParameterList
		{
			get
			{
				this.GetInfo();
				// A missing parameter enumeration is replaced by an empty one, so the parameter
				// list always has a source.
				return new DcuParameterList(this, (parms != null) ? parms : StubEmptyEnumerable.Instance);
			}
		}

		bool SciFunction.CanSetReturnType( SciType value )
		{
			return false;
		}

		SciCodeBlock SciRoutine.Body
		{
			get
			{
				return null;
			}
			set {}
		}

		bool SciRoutine.CanSetBody( SciCodeBlock block )
		{
			return false;
		}
	}
}
