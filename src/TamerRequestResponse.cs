/*
 * The server forwards this answer to the tamer in destinationId; tamerId and response travel along
 * untouched, all three packed as unsigned integers.
 */
using UnityEngine;
using UnityEngine.Networking;

public class TamerRequestResponse : MessageBase {
	public int tamerId;
	public int destinationId;
	public int response;

	public override void Serialize(NetworkWriter writer)
	{
		writer.WritePackedUInt32 ((uint)tamerId);
		writer.WritePackedUInt32 ((uint)destinationId);
		writer.WritePackedUInt32 ((uint)response);
	}

	public override void Deserialize(NetworkReader reader)
	{
		tamerId = (int)reader.ReadPackedUInt32 ();
		destinationId = (int)reader.ReadPackedUInt32 ();
		response = (int)reader.ReadPackedUInt32 ();
	}

}
