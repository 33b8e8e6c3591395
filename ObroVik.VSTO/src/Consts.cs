using System;

namespace ObroVik.VSTO
{
	/// <summary>
	/// The host tables. Row i of each table belongs to the i-th field of ADXOfficeHostApp (row 0 is
	/// ohaUnknown), so the rows follow the declaration order of that enum.
	/// </summary>
	internal sealed class Consts
	{
		private Consts()
		{
		}

		/// <summary>
		/// The id of the extensions that connect to a module (the Outlook forms manager advises on
		/// it).
		/// </summary>
		internal static readonly Guid ADXExtensionsID = new Guid("{441D6D15-71C6-43f7-89AF-B56EA1516DAE}");

		/// <summary>
		/// The host names, as found in the Name or ProductName of the host application.
		/// </summary>
		internal static readonly string[] adxOfficeAppNames = new string[] {
			"Unknown",
			"Excel",
			"Word",
			"Outlook",
			"PowerPoint",
			"Access",
			"Project",
			"FrontPage",
			"MapPoint",
			"Visio",
			"Publisher",
			"InfoPath"
		};

		/// <summary>
		/// The registry key names of the hosts (Software\Microsoft\Office\&lt;key&gt;, MapPoint and
		/// Visio: Software\Microsoft\&lt;key&gt;).
		/// </summary>
		internal static readonly string[] adxOfficeAppKeys = new string[] {
			"Unknown",
			"Excel",
			"Word",
			"Outlook",
			"PowerPoint",
			"Access",
			"MS Project",
			"FrontPage",
			"MapPoint",
			"Visio",
			"Publisher",
			"InfoPath"
		};

		/// <summary>
		/// The ProgIDs of the host application objects.
		/// </summary>
		internal static readonly string[] adxOfficeProgIDs = new string[] {
			"",
			"Excel.Application",
			"Word.Application",
			"Outlook.Application",
			"PowerPoint.Application",
			"Access.Application",
			"MSProject.Application",
			"FrontPage.Application",
			"MapPoint.Application",
			"Visio.Application",
			"Publisher.Application",
			"InfoPath.Application"
		};
	}
}
