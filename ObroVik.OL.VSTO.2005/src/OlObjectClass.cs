namespace ObroVik.OL
{
	/// <summary>
	/// The Outlook object class numbers (the Class property of an Outlook item) that the inspector
	/// item types are matched against.
	/// </summary>
	internal enum OlObjectClass
	{
		olRecipient = 4,
		olAppointment = 26,
		olContact = 40,
		olJournal = 42,
		olMail = 43,
		olPost = 45,
		olTask = 48,
		olTaskRequest = 49,
		olTaskRequestUpdate = 50,
		olTaskRequestAccept = 51,
		olTaskRequestDecline = 52,
		olMeetingRequest = 53,
		olMeetingCancel = 54,
		olMeetingResponseNegative = 55,
		olMeetingResponsePositive = 56,
		olMeetingResponseTentative = 57,
		olDistributionList = 69
	}
}
