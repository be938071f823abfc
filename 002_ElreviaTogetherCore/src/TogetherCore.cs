/*
 * Static entry point: GetServiceProvider creates one ServiceProviderBase on its first call and
 * returns it afterwards, and Start hands off to PluginManager.Start.
 */
using Elrevia.Together.Core.Plugin;
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Elrevia.Together.Core
{
	[Browsable ( false ), DebuggerStepThrough]
	public sealed class TogetherCore
	{
		private static IServiceProvider s_ServiceProvider;

		public static IServiceProvider GetServiceProvider()
		{
			if ( s_ServiceProvider == null )
			{
				s_ServiceProvider = new ServiceProviderBase();
			}
			return s_ServiceProvider;
		}

		public static void Start()
		{
			PluginManager.Start();
		}
	}
}
