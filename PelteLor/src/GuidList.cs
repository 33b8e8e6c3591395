using System;

namespace PelteLor
{
	/// <summary>
	/// Helper class that stores all GUIDs used across VisualStudio integration part
	/// </summary>
	class GuidList
	{
		/// <summary>
		/// These are fixed identifiers for the package and its command set. Keep the values
		/// unchanged.
		/// </summary>
		public static readonly Guid guidOBDELIXPackagePkg = new Guid("{57A1D102-32AE-490a-B759-65D6C554BE1D}");
		public static readonly Guid guidOBDELIXPackageCmdSet = new Guid("{B0FCCA2D-C6A2-4f0c-B066-B63B5BD84BE1}");
		public static readonly Guid guidADXPackagePkg = new Guid("{3C0E7E52-8D1A-4F6B-9C51-2A7D4E8B1F30}");
		public static readonly Guid guidOBDELIXPackagePkg_VB = new Guid("{7A9B2C14-5E3D-4C8A-B0F2-6D1E9A4C3B50}");
	};
}
