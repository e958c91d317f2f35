/*
 * Exposes static notification calls whose bodies are empty, so each returns without effect.
 */
using System;

public static class IOSNotification
{
	public static void ClearNotification( string notifName )
	{
	}

	public static void ScheduleNotification()
	{
	}

	public static void ScheduleNotification( TimeSpan delay, string message )
	{
	}

	public static void RegisterForNotif()
	{
	}
}
