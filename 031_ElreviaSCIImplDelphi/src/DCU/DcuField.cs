/*
 * Models a field or type symbol of a compiled unit as a read-only SciField: the constructor fixes
 * the kind to ekField, Type wraps the stored compiler type in a new DcuType on each read, and the
 * setters ignore their values.
 */
using System;
using Elrevia.Delphi;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.Studio.Delphi.STAPI;

namespace Elrevia.SCI.Impl.Delphi.DCU
{
	class DcuField : DcuMember, SciField
	{
		IDelphiSymType type;
		
		internal DcuField( DcuFile file, DcuObject owner, IDelphiSymbol sym, String name, IDelphiSymType type )
			: base( file, owner, sym, name )
		{
			this.type = type;
			this.kind = SciElementKind.ekField;
		}

		public bool CanSetInitialValue( SciExpression expression )
		{
			return false;
		}
		
		public bool CanSetType( SciType type )
		{
			return false;
		}
		
		public SciExpression InitialValue
		{
			get
			{
				return null;
			}
			set {}
		}

		public SciType Type
		{
			get
			{
				return new DcuType( file, this, this.type, null );
			}
			set {}
		}
	}
}
