/*
 * Carries a destination tamer id and one monster extract string, written as a packed unsigned
 * integer and then a string.
 */
using UnityEngine;
using UnityEngine.Networking;

public class TradeAccept : MessageBase {
	public int destinationId;
	public string monExtract;

	public override void Serialize(NetworkWriter writer)
	{
		writer.WritePackedUInt32 ((uint)destinationId);
		writer.Write (monExtract);
	}

	public override void Deserialize(NetworkReader reader)
	{
		destinationId = (int)reader.ReadPackedUInt32 ();
		monExtract = reader.ReadString ();
	}
}
