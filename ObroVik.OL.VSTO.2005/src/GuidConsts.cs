/*
 * Holds GUID strings as constants named for explorer and inspector event sources;
 * InspectorEventsID and InspectorEventsID_10 match the IDs that the two inspector sink helpers
 * return from GetGUID.
 */
namespace ObroVik.OL
{
	internal class GuidConsts
	{
		public const string ExplorersEventsID = "00063078-0000-0000-C000-000000000046";
		public const string ExplorerEventsID = "0006304F-0000-0000-C000-000000000046";
		public const string ExplorerEventsID_10 = "0006300F-0000-0000-C000-000000000046";
		public const string InspectorsEventsID = "00063079-0000-0000-C000-000000000046";
		public const string InspectorEventsID = "0006307D-0000-0000-C000-000000000046";
		public const string InspectorEventsID_10 = "0006302A-0000-0000-C000-000000000046";
		public const string OlInspectorID = "00063005-0000-0000-C000-000000000046";
	}
}
