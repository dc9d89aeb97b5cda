using UnityEngine;

/// <summary>
/// Game-wide events. A counted enemy kill raises EnemySoldierDestroyedEventMsg.
/// </summary>
public class EventBroadcaster
{
	public delegate void EventAction();
	public static event EventAction EnemySoldierDestroyedEventMsg;

	public static void EnemySoldierDestroyed()
	{
		if (EnemySoldierDestroyedEventMsg != null)
		{
			EnemySoldierDestroyedEventMsg();
		}
	}
}
