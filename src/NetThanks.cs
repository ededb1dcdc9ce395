/*
 * Carries only the recipient's tamer id, which the server uses to route the message.
 */
using UnityEngine;
using UnityEngine.Networking;

public class NetThanks : MessageBase {
	public int destinationId;

	public override void Serialize(NetworkWriter writer)
	{
		writer.WritePackedUInt32 ((uint)destinationId);
	}

	public override void Deserialize(NetworkReader reader)
	{
		destinationId = (int)reader.ReadPackedUInt32 ();
	}
}
