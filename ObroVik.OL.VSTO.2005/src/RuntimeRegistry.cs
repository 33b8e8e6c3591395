internal class RuntimeRegistry {
	/// <summary>Collection of Runtime Types</summary>
	internal static System.Collections.Hashtable RuntimeTypes;
	/// <summary>Collection of Route</summary>
	internal static System.Collections.Hashtable Routes;
}
