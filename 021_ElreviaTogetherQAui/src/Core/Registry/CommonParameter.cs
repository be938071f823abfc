/*
 * Mirrors one Sapient parameter as an editable, string-valued node for the UI. The IParameter
 * constructor copies the id, display name, languages and current value as text; enum parameters
 * get one child per allowed value, and list parameters get one child per sub-parameter. The
 * original parameter is kept as the tag, and setting Value parses the text back into it, so edits
 * reach the engine. Nodes built with the empty constructor have no tag and only hold text.
 */
using System;
using System.Collections;
using Elrevia.Together.QAui;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.misc;

namespace Elrevia.Together.QAui.Core.Registry
{
	public class CommonParameter
	{
		#region constructor
		public CommonParameter ()
		{
		}

		public CommonParameter ( IParameter p )
		{
			this.m_objTag = p;
			// Name takes the parameter id, which AuditItem matches against fixed names such as
			// "enabled" and "language"; the engine's name is only the display text.
			m_sDisplayName = p.Name;
			this.m_sName = p.Id;
			// The raw type code is cast first. Codes 0 to 5 then set the type explicitly, and any
			// other code keeps the cast value with no value text.
			this.m_enType = (AuditParameterType)p.Type;			
			m_nLangs = p.supportedLanguages();
			switch ( p.Type )
			{
				case 0:
				{
					m_enType = AuditParameterType.Integer;
					IIntegerParameter ip = p as IIntegerParameter;
					this.m_sValue = "" + ip.getValue();
					this.m_sMinValue = "" + ip.MinValue;
					this.m_sMaxValue = "" + ip.MaxValue;
				}
					break;
				case 1:
				{
					m_enType = AuditParameterType.Boolean;
					IBooleanParameter bp = p as IBooleanParameter;
					// Booleans are stored as lowercase "true" or "false", the exact texts that
					// readers and the Value setter compare against.
					if ( bp.getValue() )
						this.m_sValue = "true";
					else
						this.m_sValue = "false";
				}
					break;
				case 2:
				{
					m_enType = AuditParameterType.String;
					IStringParameter sp = p as IStringParameter;
					this.m_sValue = sp.getValue();
				}
					break;
				case 3:
				{
					m_enType = AuditParameterType.Real;
					IRealParameter rp = p as IRealParameter;
					this.m_sValue = "" + rp.getValue();
					this.m_sMinValue = "" + rp.MinValue;
					this.m_sMaxValue = "" + rp.MaxValue;
				}
					break;
				case 4:
				{
					m_enType = AuditParameterType.Enum;
					IEnumParameter ep = p as IEnumParameter;
					String[] enums = ep.EnumValues;
					// Each allowed value becomes an untagged child that holds only its text, so
					// changing such a child never reaches the engine.
					for ( int i = 0 ; i < enums.Length ; i++ )
					{
						CommonParameter item = new CommonParameter();
						item.Type = AuditParameterType.String;
						item.Value = enums[i];
						this.Add(item);
					}
					this.m_sValue = ep.getValue();
				}
					break;
				case 5:
				{
					m_enType = AuditParameterType.List;
					IListParameter lp = p as IListParameter;
					// List parameters store no value text; each sub-parameter becomes a tagged
					// child built recursively by this constructor.
					IParameter[] sub_params = lp.getParameters(true);
					foreach ( IParameter sub_p in sub_params )
					{
						CommonParameter item = new CommonParameter(sub_p);
						this.Add(item);
					}
				}
					break;
				default:
					break;
			}
		}
		#endregion

		#region property
		/// <summary>
		/// get/set the parameter id
		/// </summary>
		public String Name
		{
			get
			{
				return m_sName;
			}
			set
			{
				m_sName = value;
			}
		}
		/// <summary>
		/// get/set the parameter display name
		/// </summary>
		public String DisplayName
		{
			get
			{
				return m_sDisplayName;
			}
			set
			{
				m_sDisplayName = value;
			}
		}
		/// <summary>
		/// get/set the parameter type
		/// </summary>
		public AuditParameterType Type
		{
			get
			{
				return m_enType;
			}
			set
			{
				m_enType = value;
			}
		}
		/// <summary>
		/// get/set the parameter value
		/// </summary>
		public String Value
		{
			get
			{
				return m_sValue;
			}
			// The text is stored before it is converted. For Integer, "42" becomes setValue(42),
			// while text that long.Parse or double.Parse rejects throws after the local text has
			// already changed. For Boolean, any text other than exactly "true", such as "True",
			// writes false.
			set
			{
				m_sValue = value;
				if ( this.m_objTag != null )
				{
					if (AuditParameterType.Integer.Equals(this.Type))
					{
						IIntegerParameter ip = m_objTag as IIntegerParameter;
						ip.setValue(long.Parse(m_sValue));
					}
					else if (AuditParameterType.Boolean.Equals(this.Type))
					{
						IBooleanParameter bp = m_objTag as IBooleanParameter;
						bp.setValue("true".Equals(m_sValue));
					}
					else if (AuditParameterType.String.Equals(this.Type))
					{
						IStringParameter sp = m_objTag as IStringParameter;
						sp.setValue(m_sValue);
					}
					else if (AuditParameterType.Real.Equals(this.Type))
					{
						IRealParameter rp = m_objTag as IRealParameter;
						rp.setValue(double.Parse(m_sValue));
					}
					else if (AuditParameterType.Enum.Equals(this.Type))
					{
						IEnumParameter ep = m_objTag as IEnumParameter;
						ep.setValue(m_sValue);
					}
					else if (AuditParameterType.List.Equals(this.Type))
					{
						IListParameter lp = m_objTag as IListParameter;
						// The value text is not used here. The engine list is cleared and refilled
						// from the children in order, each becoming a new string parameter with
						// the child's Name as id and name. Each child's tag then points at its new
						// parameter, so later edits to a child write to the rebuilt list.
						lp.clear();
						for ( int i = 0 ; i < this.m_arrChildren.Count ; i++)
						{
							CommonParameter child = m_arrChildren[i] as CommonParameter;
							IStringParameter sp = ParameterFactory.createStringParameter(child.Name,child.Name);
							sp.setValue(child.Value);
							child.m_objTag = sp;
							lp.addParameter(sp);
						}
					}
				}
			}
		}
		/// <summary>
		/// get the parameter minvalue
		/// </summary>
		public String MinValue
		{
			get
			{
				return m_sMinValue;
			}
		}
		/// <summary>
		/// get the parameter maxvalue
		/// </summary>
		public String MaxValue
		{
			get
			{
				return m_sMaxValue;
			}
		}
		/// <summary>
		/// get/set the supported languages
		/// </summary>
		public int Languages
		{
			get
			{
				return m_nLangs;
			}
			set
			{
				m_nLangs = value;
			}
		}
		/// <summary>
		/// get the child param count
		/// </summary>
		public int Count
		{
			get
			{
				return this.m_arrChildren.Count;
			}
		}
		/// <summary>
		/// overwrite index access
		/// </summary>
		public CommonParameter this[int nIndex]
		{
			get
			{
				return m_arrChildren[nIndex] as CommonParameter;
			}
		}
		#endregion

		#region public function
		/// <summary>
		/// add a child param to the param
		/// </summary>
		/// <param name="objChild"></param>
		public void Add ( CommonParameter objChild )
		{
			m_arrChildren.Add(objChild);
		}
		/// <summary>
		/// clear all child param
		/// </summary>
		public void Clear ()
		{
			// Only the local children are removed; for a list parameter, the engine list changes
			// only when Value is next set.
			this.m_arrChildren.Clear();
		}
		#endregion

		/// <summary>
		/// below are all the instance fields
		/// only can be got by using relative property 
		/// since it is a class library, so protect to vistor
		/// </summary>
		#region private member
		private String m_sName;
		private String m_sDisplayName;
		private AuditParameterType m_enType;
		private String m_sValue;
		private String m_sMinValue;
		private String m_sMaxValue;
		private int m_nLangs;
		private ArrayList m_arrChildren = new ArrayList();
		private IParameter m_objTag = null;
		#endregion
	}
}
