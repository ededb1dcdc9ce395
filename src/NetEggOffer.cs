/*
 * Pairs a tamer id with one monster extract string; the id is packed as unsigned and cast back to
 * int on read.
 */
using UnityEngine;
using UnityEngine.Networking;

public class NetEggOffer : MessageBase {
	public int tamerId;
	public string monExtract;

	public override void Serialize(NetworkWriter writer)
	{
		writer.WritePackedUInt32 ((uint)tamerId);
		writer.Write (monExtract);
	}

	public override void Deserialize(NetworkReader reader)
	{
		tamerId = (int)reader.ReadPackedUInt32 ();
		monExtract = reader.ReadString ();
	}
}
