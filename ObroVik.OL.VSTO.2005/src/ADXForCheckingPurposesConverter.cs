using System.ComponentModel;

namespace ObroVik.OL
{
	/// <summary>
	/// The type converter of FormClassName: the class name is plain text.
	/// </summary>
	public class ADXForCheckingPurposesConverter : StringConverter
	{
	}
}
