/*
 * Names a target tamer (tamerId) and the requester (sourceid); the server delivers it to tamerId,
 * so tamerId must be the receiver.
 */
using UnityEngine;
using UnityEngine.Networking;

public class RequestTamerConnection : MessageBase {
	public int tamerId;
	public int sourceid;

	public override void Serialize(NetworkWriter writer)
	{
		writer.WritePackedUInt32 ((uint)tamerId);
		writer.WritePackedUInt32 ((uint)sourceid);
	}

	public override void Deserialize(NetworkReader reader)
	{
		tamerId = (int)reader.ReadPackedUInt32 ();
		sourceid = (int)reader.ReadPackedUInt32 ();
	}
}
