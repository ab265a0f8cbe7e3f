using UnityEngine;

public class CollectInfoEvent
{
	public enum EventType { Gift_Jewel, Gift_Coin, Gift_Light }

	// Logged in place of the analytics service.
	public static void SendEvent(EventType type, string[] values) { Debug.Log("Event " + type + ": " + string.Join(", ", values)); }
}
