/*
 * Exposes a reflected field, given as a FieldInfo with its owning class, as a read-only field
 * element of the code model. The constructor fixes the name, type and property set once, and later
 * reads return those cached values, while every setter and CanSet method ignores or refuses
 * changes. The initial value is rebuilt on each read: when the Init property is set, the static
 * value is read by reflection, an enum member is reduced to its underlying integer, and only a
 * fixed list of primitive and string types is wrapped in a nested constant expression that points
 * back to the field for its site, scope and owner.
 */
namespace Elrevia.SCI.Impl.MSIL
{
	using System;
	using System.Collections;
	using System.Reflection;
	using Elrevia.SCI;

	/// <summary>
	/// Summary description for CLSFieldLib.
	/// </summary>
	
	[Serializable]
	internal class ClsFieldLib : ClsElementLib, SciField
	{
		/// <summary>
		/// Class the field belongs to; it serves as ContainingClass and ContainingScope, and its
		/// qualified name prefixes the field's own.
		/// </summary>
		private ClsClassLib _owner;
		/// <summary>
		/// Kept so the value can be read again by reflection on every InitialValue access.
		/// </summary>
		private FieldInfo _fi;

		public ClsFieldLib(ClsObjectLibSite site, ClsClassLib owner, FieldInfo fi)
			: base(site)
		{
			_owner = owner;
			_fi = fi;

			// All three values are computed once and stored in readonly fields; CreateType needs
			// the Site set by the base constructor, and CreateInitialValue later reads
			// sciProperties.
			name = CreateName(fi);
			type = CreateType(fi);
			sciProperties = new ClsFieldPropertiesLib(this, fi);
		}

		private SciElement AsSciElement
		{
			get
			{
				return this;
			}
		}


		private SciExpression CreateInitialValue(FieldInfo fi)
		{
			// Without the Init property no value is read and null is returned.
			if (AsSciVariable.SciProperties[SciProperty.Init]) 
			{
				object value = null;
				try
				{
					// Reading with a null target works only for static fields; for an instance
					// field reflection throws, the exception is swallowed and value stays null, so
					// no initial value is reported.
					value = fi.GetValue(null);
				}
				catch(Exception)
				{
				}
				if (value != null)
				{
					// Example: an enum member with underlying type Int32 and value 3 arrives as a
					// boxed enum; unboxing to Int32 yields a boxed int 3, so the type-name switch
					// below accepts it.
					if (SciElementKind.Enum == AsSciMember.ContainingClass.Kind)
					{
						// The value of an enum member is converted
						// into the value of its underlying integral type
						switch (((Enum)value).GetTypeCode())
						{
								
							case TypeCode.Byte:
								value = (Byte)value;
								break;
							case TypeCode.SByte:
								value = (SByte)value;
								break;
							case TypeCode.Int16:
								value = (Int16)value;
								break;
							case TypeCode.UInt16:
								value = (UInt16)value;
								break;
							case TypeCode.Int32:
								value = (Int32)value;
								break;
							case TypeCode.UInt32:
								value = (UInt32)value;
								break;
							case TypeCode.Int64:
								value = (Int64)value;
								break;
							case TypeCode.UInt64:
								value = (UInt64)value;
								break;
						}
					}
					// Only these type names yield a constant; any other type, such as decimal or a
					// struct, falls through to null.
					string name = value.GetType().FullName;
					switch (name)
					{
						case "System.UInt16":
						case "System.UInt32":
						case "System.UInt64":
						case "System.Byte":
						case "System.SByte":
						case "System.Int16":
						case "System.Int32":
						case "System.Int64":
						case "System.Char":
						case "System.Boolean":
						case "System.String":
						case "System.Single":
						case "System.Double":
							return new ClrFieldValueExpressionConstant(Site, this, value);
					}

				}
			}
		
			return null;
		}

		/// <summary>
		/// Constant expression holding one field value; it has no operands or parent and borrows
		/// its site, scope and owner from the field.
		/// </summary>
		[Serializable]
		private class ClrFieldValueExpressionConstant : ClsObjectLib, SciConstantExpression
		{
			ClsFieldLib field;
			private object fieldValue;

			IEnumerable _operands;

			internal ClrFieldValueExpressionConstant(ClsObjectLibSite site,
				ClsFieldLib field, object fieldValue)
				: base(site)
			{
				this.field = field;
				this.fieldValue = fieldValue;
			}

			private SciConstantExpression AsSciConstantExpression
			{
				get
				{
					return this;
				}
			}
			private SciExpression AsSciExpression
			{
				get
				{
					return this;
				}
			}

			/// <summary>
			/// The Operands property creates this empty list on first use and returns the same
			/// instance afterwards.
			/// </summary>
			private IEnumerable GetOperands()
			{
				return new ArrayList();
			}

			protected internal override ClsObjectLibSite Site
			{
				get 
				{ 
					return field.Site; 
				}
			}

			SciScope SciObject.ContainingScope
			{
				get
				{
					return ((SciObject)field).ContainingScope;
				}
			}


			/// <summary>
			/// Integral, char, string and floating-point values print through ToString; a Boolean
			/// constant is not in this list and prints as the placeholder text, and null gives an
			/// empty string.
			/// </summary>
			string SciObject.GetText()
			{
				if (fieldValue != null)
				{
					try
					{
						Type valueType = fieldValue.GetType();
						if (valueType == typeof(int) ||
							valueType == typeof(uint) ||
							valueType == typeof(byte) ||
							valueType == typeof(sbyte) ||
							valueType == typeof(long) ||
							valueType == typeof(ulong) ||
							valueType == typeof(short) ||
							valueType == typeof(ushort) ||
							valueType == typeof(char) ||
							valueType == typeof(string) ||
							valueType == typeof(decimal) ||
							valueType == typeof(double) ||
							valueType == typeof(float))

							return fieldValue.ToString();
						else
							return "<init>";
					}
					catch
					{ return ""; }

				}
				else
				{ return ""; }
			}

			IEnumerable SciExpression.Operands
			{
				get
				{
					if (_operands == null) {
						_operands = GetOperands();
					}
					return _operands;
				}
			}

			SciObject SciExpression.Owner
			{
				get
				{
					return field;
				}
			}

			SciExpression SciExpression.Parent
			{
				get
				{
					return null;
				}
			}

			SciExpressionKind SciExpression.Kind
			{
				get
				{
					return SciExpressionKind.ConstantExpression;
				}
			}

			/// <summary>
			/// A new type object is built on each read from the runtime type of the stored value,
			/// e.g. System.Int32 for a converted enum member.
			/// </summary>
			public SciType Type
			{
				get
				{
					return new ClsTypeLib(Site, this, fieldValue.GetType());
				}
			}

			object SciExpression.Accept(SciExpressionVisitor visitor)
			{
				return null;
			}

			void SciExpression.VisitReferences(SciReferenceVisitor visitor)
			{
			}

			void SciExpression.VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement)
			{
			}

			object SciConstantExpression.Value
			{
				get
				{
					if (fieldValue == null)
					{ return null; }

					return fieldValue;
				}
			}
		}

		/// <summary>
		/// Any '+' becomes '.', e.g. "A+B" becomes "A.B".
		/// </summary>
		private string CreateName(FieldInfo fi)
		{
			return fi.Name.Replace("+", ".");
		}

		private SciType CreateType(FieldInfo fi)
		{
			return new ClsTypeLib(Site, this, fi.FieldType);
		}

		SciClass SciMember.ContainingClass
		{
			get
			{
				return _owner;
			}
		}

		/// <summary>
		/// A field's signature is only its name, with no type information.
		/// </summary>
		string SciMember.Signature
		{
			get
			{
				return AsSciElement.Name;
			}
		}

		SciMemberDefinition SciMember.Definition
		{
			get
			{
				return null;
			}
		}

		SciType SciVariable.Type
		{
			get
			{
				return type;
			}
			set
			{
			}
		}

		bool SciVariable.CanSetType(SciType type)
		{
			return false;
		}

		/// <summary>
		/// Recomputed on every read, so each call returns a new expression object or null; the
		/// setter discards its value.
		/// </summary>
		SciExpression SciVariable.InitialValue
		{
			get
			{
				return CreateInitialValue(_fi);
			}
			set
			{
			}
		}

		bool SciVariable.CanSetInitialValue(SciExpression expression)
		{
			return false;
		}

		public override string Name
		{
			get
			{
				return name;
			}
			set
			{
			}
		}

		public override SciElementKind Kind
		{
			get
			{
				return SciElementKind.Field;
			}
		}

		SciProperties SciElement.SciProperties
		{
			get
			{
				return sciProperties;
			}
		}

		SciScope SciObject.ContainingScope
		{
			get
			{
				return AsSciMember.ContainingClass;
			}
		}

		/// <summary>
		/// Example: owner "N.C" and field "F" give "N.C.F".
		/// </summary>
		public override string GetQualifiedName()
		{
			return _owner.GetQualifiedName() + '.' + AsSciElement.Name;
		}

		private SciVariable AsSciVariable
		{
			get
			{
				return this;
			}
		}
		private SciMember AsSciMember
		{
			get
			{
				return this;
			}
		}
		private readonly string name;
		private readonly SciType type;
		private readonly SciProperties sciProperties;
	}
}
