/*
 * Supplies the background colour of a diagram reference. It starts from the stored property value.
 * When the diagram's designer config has colour modelling on, that value is replaced by a colour
 * configured for the owning entity's stereotype. If neither step yields a value, it falls back to
 * a default colour.
 */
using System;
using System.Collections;
using System.Drawing;

using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers.ColorPerformers
{
	public class ColorPropertyPerformer : PropertyPerformer
	{
		public ColorPropertyPerformer(Color defaultColor):this()
		{			
			myDefaultColor = defaultColor;
		}

		Color myDefaultColor = Color.White;
		
		/// <summary>
		/// Maps stereotype names to config item keys; only these seven stereotypes can take a
		/// configured colour.
		/// </summary>
		Hashtable myArchetypes2ColorOptions = new Hashtable();

		public ColorPropertyPerformer() : base("background_color")
		{
			myArchetypes2ColorOptions["thing"] = "CM.Thing";
			myArchetypes2ColorOptions["place"] = "CM.Place";
			myArchetypes2ColorOptions["party"] = "CM.Party";
			myArchetypes2ColorOptions["role"] = "CM.Role";
			myArchetypes2ColorOptions["description"] = "CM.Description";
			myArchetypes2ColorOptions["moment_interval"] = "CM.MomentInterval";
			myArchetypes2ColorOptions["mi_detail"] = "CM.MIDetail";
		}

		protected override String GetValue(Element element, String propName) 
		{
			// The config is found through the reference's collection, so a non-reference element
			// gets null rather than the default colour.
			if (!(element is Reference))
			{
				return null;			
			}	

			String val = base.GetValue(element, propName);
	
			Entity parent = ModelSearchHelper.GetEntity(element);
            IDesignerConfig config = TogetherConfigManagerAccess.Instance.GetConfigForDiagram(((Element)((Reference)element).getReferenceCollection()).getUniqueName().getUin());
	
			// A missing item, a null config or a failing cast leaves colour modelling off; any
			// exception is only traced.
			bool isColorModellingOn=false;
			if (config != null)
			{
				try
				{
					IDesignerConfigItem colorModellingItem = config.Items["ColorModellingOn"];
					if (colorModellingItem != null)
					{
						isColorModellingOn = (bool)colorModellingItem.Value;
					}
				}
				catch (Exception ex)
				{
					DebugMonitor.TraceException(this, ex);
				}				
			}
			if (parent != null)
			{
				if (isColorModellingOn)
				{
					PropertyEnumeration archEnum = parent.properties("@stereotype");
					// The first stereotype that has a mapping decides the colour, and the break
					// stops the loop even if that config lookup threw, so later stereotypes are
					// not tried.
					while (archEnum.hasMoreElements())
					{
						String archName = archEnum.next().getValue();
						if (archName != null)
						{
							String itemPropName = myArchetypes2ColorOptions[archName] as String;
							if (itemPropName != null)
							{
								try
								{
									Color col = (Color)config.Items[itemPropName].Value;
									val = ColorUtils.getColorString(col);

								}
								catch (Exception ex)
								{
									DebugMonitor.TraceException(this, ex);								
								}
								break;
							}
						}			
					}
				}	
			}
	
			// Example: with colour modelling off and no stored value, val stays null and the
			// constructor's colour is returned (White for the parameterless constructor).
			if (val == null)
			{
				val = ColorUtils.getColorString(myDefaultColor);
			} 
			return val;
		}
	}
}
