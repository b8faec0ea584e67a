using UnityEngine;

/// <summary>
/// Crash reports: writes the message and its details to the log.
/// </summary>
public static class ExceptionHandling {
	public static void ReportCrash(string message, string details)
	{
		Debug.Log("CRASH REPORT: " + message + "\n" + details);
	}
}
