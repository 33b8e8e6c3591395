using System;
using Microsoft.Win32;

/// <summary>
/// A disposable wrapper over one registry key. OpenKey and CreateKey never return null: when the
/// key is missing, CurrentKey is null and the wrapper itself is still there, so callers test
/// CurrentKey. The roots (LocalMachine, CurrentUser, ClassesRoot) are never closed.
/// </summary>
internal class ADXRegistry : IDisposable
{
	private RegistryKey currentKey;
	private bool isRoot;

	private ADXRegistry(RegistryKey key, bool root)
	{
		currentKey = key;
		isRoot = root;
	}

	public static ADXRegistry LocalMachine
	{
		get { return new ADXRegistry(Registry.LocalMachine, true); }
	}

	public static ADXRegistry CurrentUser
	{
		get { return new ADXRegistry(Registry.CurrentUser, true); }
	}

	public static ADXRegistry ClassesRoot
	{
		get { return new ADXRegistry(Registry.ClassesRoot, true); }
	}

	public RegistryKey CurrentKey
	{
		get { return currentKey; }
	}

	public ADXRegistry OpenKey(string path, bool writable)
	{
		return new ADXRegistry(currentKey == null ? null : currentKey.OpenSubKey(path.TrimEnd('\\'), writable), false);
	}

	public ADXRegistry CreateKey(string path)
	{
		return new ADXRegistry(currentKey == null ? null : currentKey.CreateSubKey(path.TrimEnd('\\')), false);
	}

	public static ADXRegistry OpenSubKey(ADXRegistry parent, string name, bool writable)
	{
		return parent.OpenKey(name, writable);
	}

	public static ADXRegistry CreateSubKey(ADXRegistry parent, string name)
	{
		return parent.CreateKey(name);
	}

	public void Dispose()
	{
		if (currentKey != null && !isRoot)
			currentKey.Close();
		currentKey = null;
	}
}
