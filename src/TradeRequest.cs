/*
 * Proposes a trade from tamerId to destinationId, carrying the offered monster's fields; the
 * server routes it by destinationId through the trade roster.
 */
using UnityEngine;
using UnityEngine.Networking;
using Unity;

public class TradeRequest : MessageBase {
	public int tamerId;
	public int destinationId;
	/// <summary>
	/// Starts empty rather than null, so a request with no offer still has an array to write.
	/// </summary>
	public string[] offerMonster = new string[0];

	public override void Serialize(NetworkWriter writer)
	{
		writer.WritePackedUInt32 ((uint)tamerId);
		writer.WritePackedUInt32 ((uint)destinationId);
		GeneratedNetworkCode._WriteArrayString_None(writer, offerMonster);
	}

	public override void Deserialize(NetworkReader reader)
	{
		tamerId = (int)reader.ReadPackedUInt32 ();
		destinationId = (int)reader.ReadPackedUInt32 ();
		offerMonster = GeneratedNetworkCode._ReadArrayString_None(reader);
	}
}
