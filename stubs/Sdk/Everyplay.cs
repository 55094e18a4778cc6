// Stands in for the gameplay-recording SDK: supported, and ready to record (each new
// ReadyForRecording handler is told so at once); it keeps the recording state; sharing and
// replaying log a line.
using UnityEngine;

public static class Everyplay
{
	public delegate void ReadyForRecordingDelegate(bool enabled);

	public static event ReadyForRecordingDelegate ReadyForRecording
	{
		add { value(true); }
		remove { }
	}

	static bool recording;
	static int maxRecordingMinutes;

	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void RegisterReset() { Engine.ResetHooks.Add(() => { recording = false; maxRecordingMinutes = 0; }); }

	public static bool IsSupported() { return true; }
	public static bool IsRecordingSupported() { return true; }
	public static bool IsRecording() { return recording; }
	public static void StartRecording() { recording = true; }
	public static void StopRecording() { recording = false; }
	public static void SetMaxRecordingMinutesLength(int minutes) { maxRecordingMinutes = minutes; }
	public static void ShowSharingModal() { Debug.Log("Everyplay: sharing"); }
	public static void PlayLastRecording() { Debug.Log("Everyplay: replay"); }
}
