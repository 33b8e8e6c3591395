using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

/// <summary>
/// Finds the type behind a COM ProgID. It asks Type.GetTypeFromProgID first; where the platform
/// cannot activate COM by ProgID (Mono), it takes a loaded type, or one from an assembly beside
/// the program, whose [ProgId] fits. Like GetTypeFromProgID, it returns null for an unknown ProgID
/// unless throwOnError is set.
/// </summary>
internal static class ComActivator
{
	public static Type GetTypeFromProgID(string progID)
	{
		return GetTypeFromProgID(progID, false);
	}

	public static Type GetTypeFromProgID(string progID, bool throwOnError)
	{
		try
		{
			return Type.GetTypeFromProgID(progID, throwOnError);
		}
		catch (NotImplementedException)
		{
		}
		Type type = FindType(AppDomain.CurrentDomain.GetAssemblies(), progID);
		if (type == null)
		{
			foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
			{
				try
				{
					type = FindType(new Assembly[] { Assembly.LoadFrom(file) }, progID);
				}
				catch (BadImageFormatException)
				{
				}
				if (type != null) break;
			}
		}
		if (type == null && throwOnError)
			throw new COMException("Class not registered: " + progID, unchecked((int)0x80040154));
		return type;
	}

	private static Type FindType(Assembly[] assemblies, string progID)
	{
		foreach (Assembly assembly in assemblies)
		{
			Type[] types;
			try
			{
				types = assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				types = e.Types;
			}
			foreach (Type type in types)
			{
				if (type == null) continue;
				ProgIdAttribute attr = (ProgIdAttribute)Attribute.GetCustomAttribute(type, typeof(ProgIdAttribute), false);
				if (attr != null && String.Compare(attr.Value, progID, true) == 0)
					return type;
			}
		}
		return null;
	}
}
