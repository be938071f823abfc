/*
 * Non-instantiable static factory that builds the concrete parameter objects behind the IParameter
 * interfaces, each from an id and a name, either directly or dispatched on a ParameterKind code.
 */
namespace com.elrevia.sapient.core.misc
{
	using System;
	using ParameterKind = com.elrevia.sapient.core.IParameter_Fields;
	using com.elrevia.sapient.internals.core;
	
	public class ParameterFactory
	{
		private ParameterFactory()
		{
		}
		
		public static IBooleanParameter createBooleanParameter(System.String id, System.String name)
		{
			// The third argument is given as text: false here, 0 for the integer and real kinds,
			// and an empty string for strings.
			return new BooleanParameter(id, name, "false");
		}
		
		public static IIntegerParameter createIntegerParameter(System.String id, System.String name)
		{
			// The integer and real kinds pass two further arguments as null.
			return new IntegerParameter(id, name, "0", null, null);
		}
		
		public static IRealParameter createRealParameter(System.String id, System.String name)
		{
			return new RealParameter(id, name, "0", null, null);
		}
		
		public static IStringParameter createStringParameter(System.String id, System.String name)
		{
			return new StringParameter(id, name, "");
		}
		
		public static IEnumParameter createEnumParameter(System.String id, System.String name, System.String[] values)
		{
			return new EnumParameter(id, name, values);
		}
		
		public static IListParameter createListParameter(System.String id, System.String name)
		{
			// A new list parameter starts with an empty array of child parameters.
			return new ListParameter(id, name, new IParameter[]{});
		}
		
		/// <summary>
		/// Dispatches on the ParameterKind code. ENUM is not handled here because its factory needs
		/// a values array, so ENUM and any unknown code return null.
		/// </summary>
		public static IParameter createParameter(int type, System.String id, System.String name)
		{
			switch (type)
			{
				
				case ParameterKind.STRING: 
					return createStringParameter(id, name);
				
				case ParameterKind.INTEGER: 
					return createIntegerParameter(id, name);
				
				case ParameterKind.REAL: 
					return createRealParameter(id, name);
				
				case ParameterKind.BOOLEAN: 
					return createBooleanParameter(id, name);
				
				case ParameterKind.LIST: 
					return createListParameter(id, name);
				
				default: 
					return null;
				
			}
		}
	}
}
