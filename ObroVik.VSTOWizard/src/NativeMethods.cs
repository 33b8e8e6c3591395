using System;

/// <summary>
/// The wizard's part of the helpers: the string helpers are shared (Common/NativeMethods.cs).
/// </summary>
internal static partial class NativeMethods
{
	/// <summary>
	/// Shows the error through the library's error dialog; the error is not passed on.
	/// </summary>
	public static void DoError(object sender, Exception e)
	{
		ADXExceptionManager.DoError(e, sender, sender.GetType().Name);
	}
}
