using UnityEngine;
using System;

/// <summary>
/// Trace levels are 0 for a message, 1 for a warning and 2 for an error. Every output method here
/// has an empty body, so calls cost only their argument evaluation and have no effect.
/// </summary>
public static class DebugHelper
{
	public const int k_traceLevelMessage = 0;
	public const int k_traceLevelWarning = 1;
	public const int k_traceLevelError = 2;
	
	private const float k_attachedTextOffset = 5.0f;
	
	// Appends the following methods to the script used as the calling object
	// This allows you to add to any MonoBehaviour script without having to inherit
	
	// These were used for debugging - i removed the actual drawing lines to clean things up
	
	public static void DrawBounds(this MonoBehaviour script, Bounds bounds)
	{
	}
	
	public static void DrawBounds(this MonoBehaviour script, Bounds bounds, Color colour)
	{	
	}
	
	public static void AttachedDebugMessage(this MonoBehaviour script, string message)
	{	
	}

	/// <summary>
	/// The overloads make the call resolve to the most specific type: GameObject first, then
	/// UnityEngine.Object, then object.
	/// </summary>
	public static void NullCheckRequiredObject (object generalObject, string name)
	{
	}
	public static void NullCheckRequiredObject (UnityEngine.Object unityObject, string name)
	{
	}
	public static void NullCheckRequiredObject (GameObject gameObject, string name)
	{
	}

	/// <summary>
	/// Used only for debugging to provide informational messages along the way
	/// </summary>
	/// <param name="message">The general debugging essage to be output</param>
	public static void Trace(string message)
	{
		Trace(message, k_traceLevelMessage);
	}
	
	/// <summary>
	/// Note the argument order: channel comes first here, but message comes first in Trace(string,
	/// int).
	/// </summary>
	public static void Trace(string channel, string message)
	{
		TraceChannel(channel, message, k_traceLevelMessage);
	}
	
	/// <summary>
	/// This method identifiesa  warning which occurs and should be looked into
	/// </summary>
	/// <param name="message">The warning message</param>
	public static void TraceWarning(string message)
	{
		TraceWarning("Debug", message);
	}
	
	public static void TraceWarning(string channel, string message)
	{
		TraceChannel(channel, message, k_traceLevelWarning);
	}
	
	/// <summary>
	/// This method handles an error message for any error which must be addressed quickly
	/// </summary>
	/// <param name="message">The error message about what has occurred</param>
	public static void TraceError(string message)
	{
		TraceError("Debug", message);
	}

	public static void TraceError(string channel, string message)
	{
		TraceChannel(channel, message, k_traceLevelError);
	}
	
	public static void Trace(string message, int level)
	{
		TraceChannel("Debug", message, level);
	}

	/// <summary>
	/// All trace overloads end here; this is where output would be written for every level and
	/// channel.
	/// </summary>
	private static void TraceChannel(string channel, string message, int level)
	{			
	}
}
