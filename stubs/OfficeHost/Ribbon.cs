// Stands in for the ribbon objects Office hands to the callbacks of an add-in (Office IRibbonControl
// with its id, and IRibbonUI given to the onLoad callback).
using ObroVik.VSTO;

namespace OfficeHost
{
	public class RibbonControl : IRibbonControl
	{
		private string id;

		public RibbonControl(string id)
		{
			this.id = id;
		}

		public string Id { get { return id; } }
	}

	public class RibbonUI : IRibbonUI
	{
	}
}
