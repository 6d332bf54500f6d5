/*
 * Optional per-request settings naming an environment and a connection string, with extension
 * helpers that accept a null instance. A missing or blank name falls back to
 * DefaultEnvironmentName. getDefaultKey prefixes a key produced by a delegate with the environment
 * name whenever the environment is not the default.
 */
using System;
using System.Xml.Serialization;

namespace RaldeNex.Rebates
{
	#pragma warning disable 1591

	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://raldenex/synevio")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = "http://raldenex/synevio")]
	public partial class SELRIVEXRequestExtraInfo
	{

		/// <summary>
		/// Static and writable, so it is shared by all instances, and changing it changes what
		/// counts as the default environment.
		/// </summary>
		static public string DefaultEnvironmentName = "_SCAN_";
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string EnvironmentName { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string ConnectionString { get; set; }

	}

	public static class SELRIVEXRequestExtraInfoExtension
	{


		static public bool IsDefaultEnvironment(this SELRIVEXRequestExtraInfo ei)
		{
			// A null instance counts as default, and the name comparison ignores case.
			return ei == null || string.Compare(ei.GetEnvironmentName(), SELRIVEXRequestExtraInfo.DefaultEnvironmentName, true) == 0;
		}

		static public string GetEnvironmentName(this SELRIVEXRequestExtraInfo ei)
		{
			if (ei == null || string.IsNullOrWhiteSpace(ei.EnvironmentName))
				return SELRIVEXRequestExtraInfo.DefaultEnvironmentName;

			return ei.EnvironmentName;
		}

		static public string GetConnectionString(this SELRIVEXRequestExtraInfo ei)
		{
			return ei == null ? null : ei.ConnectionString;
		}

		static public string getDefaultKey(this SELRIVEXRequestExtraInfo ei, Func<string> key)
		{
			// For example, with the name "East" and a key delegate returning "K" the result is
			// "East:K", while the default environment gives "K"; the delegate is invoked once
			// either way.
			if (ei.IsDefaultEnvironment())
				return key.Invoke();
			else
				return ei.GetEnvironmentName() + ":" + key.Invoke();
		}
	}
}
