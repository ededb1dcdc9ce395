/*
 * Hands a newly assigned tamer id to a client in reply to its first registration message.
 */
using UnityEngine;
using UnityEngine.Networking;

public class RequestForTamerProfile : MessageBase {
	public int tamerId;

	public override void Serialize(NetworkWriter writer)
	{
		writer.WritePackedUInt32 ((uint)tamerId);
	}

	public override void Deserialize(NetworkReader reader)
	{
		tamerId = (int)reader.ReadPackedUInt32 ();
	}
}
