/*
 * Resolves type names read during binary deserialization. Names from a fixed set of assembly names
 * are looked up in the executing assembly, with the namespace segment rewritten to TouchPanel2V20
 * where needed. Other names are resolved as assembly-qualified names. A last attempt loads the
 * named assembly directly, and a lookup that still finds nothing is traced and answered with null.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	public class DeviceSerializationBinder : SerializationBinder
	{
		/// <summary>
		/// Branches are tested in order and the first match wins. An assembly name matches either
		/// exactly or as a display name that starts with the simple name and a comma, e.g.
		/// "TouchPanel2V12, Version=...". For that name, the segment "TouchPanel2V12." in the type
		/// name is replaced by "TouchPanel2V20." before the lookup.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			Type type = null;

			// The trailing comma and dot in these tests keep names such as TouchPanel2V11 out of
			// this branch. The type-name test also catches old-namespace types whatever assembly
			// name they carry.
			if (assemblyName == "TouchPanel2" || assemblyName.StartsWith("TouchPanel2,") || typeName.StartsWith("Ixlavik.TouchPanel2."))
			{
				Trace.WriteLine(string.Format("I#Deserialization: Mapping Type '{0}' from assembly '{1}' to TouchPanel2V20", typeName, assemblyName));
				typeName = typeName.Replace("Ixlavik.TouchPanel2.", "Ixlavik.TouchPanel2V20.");
				// Assembly.GetType returns null rather than throwing for an unknown name, which
				// lets the fallback below take over.
				type = Assembly.GetExecutingAssembly().GetType(typeName);
			}
			else if (assemblyName == "TouchPanel2V11" || assemblyName.StartsWith("TouchPanel2V11,"))
			{
				Trace.WriteLine(string.Format("I#Deserialization: Mapping Type '{0}' from assembly '{1}' to TouchPanel2V20", typeName, assemblyName));
				typeName = typeName.Replace("Ixlavik.TouchPanel2V11.", "Ixlavik.TouchPanel2V20.");
				type = Assembly.GetExecutingAssembly().GetType(typeName);
			}
			else if (assemblyName == "TouchPanel2V12" || assemblyName.StartsWith("TouchPanel2V12,") || assemblyName == "TouchPanel2_30_V12" || assemblyName.StartsWith("TouchPanel2_30_V12,") || assemblyName == "TouchPanel2_12_V10" || assemblyName.StartsWith("TouchPanel2_12_V10,") || assemblyName == "TouchPanel2_100_V10" || assemblyName.StartsWith("TouchPanel2_100_V10,"))
			{
				Trace.WriteLine(string.Format("I#Deserialization: Mapping Type '{0}' from assembly '{1}' to TouchPanel2V20", typeName, assemblyName));
				// Only the TouchPanel2V12 prefix is rewritten here, even for the other assembly
				// names this branch accepts.
				typeName = typeName.Replace("Ixlavik.TouchPanel2V12.", "Ixlavik.TouchPanel2V20.");
				type = Assembly.GetExecutingAssembly().GetType(typeName);
			}
			else if (assemblyName == "TouchPanel2V13" || assemblyName.StartsWith("TouchPanel2V13,") || assemblyName == "TouchPanel2_30_V13" || assemblyName.StartsWith("TouchPanel2_30_V13,") ||
					 assemblyName == "TouchPanel2_12_V11" || assemblyName.StartsWith("TouchPanel2_12_V11,") || assemblyName == "TouchPanel2_100_V11" || assemblyName.StartsWith("TouchPanel2_100_V11,"))
			{
				Trace.WriteLine(string.Format("I#Deserialization: Mapping Type '{0}' from assembly '{1}' to TouchPanel2V20", typeName, assemblyName));
				typeName = typeName.Replace("Ixlavik.TouchPanel2V13.", "Ixlavik.TouchPanel2V20.");
				type = Assembly.GetExecutingAssembly().GetType(typeName);
			}
			else if (assemblyName == "TouchPanel2V20" || assemblyName.StartsWith("TouchPanel2V20,") || assemblyName == "TouchPanel2_30_V20" || assemblyName.StartsWith("TouchPanel2_30_V20,") ||
					 assemblyName == "TouchPanel2_12_V20" || assemblyName.StartsWith("TouchPanel2_12_V20,") || assemblyName == "TouchPanel2_100_V20" || assemblyName.StartsWith("TouchPanel2_100_V20,"))
			{
				Trace.WriteLine(string.Format("I#Deserialization: Mapping Type '{0}' from assembly '{1}' to TouchPanel2V23", typeName, assemblyName));
				type = Assembly.GetExecutingAssembly().GetType(typeName);
			}
			else if (assemblyName == "TouchPanel2_30_V23" || assemblyName.StartsWith("TouchPanel2_30_V23,") ||
					 assemblyName == "TouchPanel2_12_V23" || assemblyName.StartsWith("TouchPanel2_12_V23,") || assemblyName == "TouchPanel2_100_V23" || assemblyName.StartsWith("TouchPanel2_100_V23,"))
			{
				type = Assembly.GetExecutingAssembly().GetType(typeName);
			}
			else
			{
				Trace.WriteLine(string.Format("2#Deserialization: Using Type '{0}' from assembly '{1}'", typeName, assemblyName));
				// The assembly-qualified form "typeName, assemblyName" lets the runtime resolve
				// types outside the mapped names, such as framework types.
				type = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
			}

			// The fallback uses typeName as it stands after any rewrite above, together with the
			// assembly name taken from the stream.
			if (type == null)
			{
				Assembly assembly = Assembly.Load(assemblyName);
				if (assembly == null)
				{
					assembly = Assembly.LoadWithPartialName(assemblyName);
				}

				if (assembly != null)
				{
					type = assembly.GetType(typeName);
				}

				if (type == null)
				{
					Trace.WriteLine(string.Format("E#Deserialization: Could not load type '{0}' from assembly '{1}'", typeName, assemblyName));
				}
			}

			// A null result leaves the formatter to apply its default binding for this name.
			return type;
		}
	}
}
