/*
 * Describes one tamer for both the battle roster and the trade roster. Whenever the server stores
 * a profile, it overwrites connectionId with the sender's real connection, so the value a client
 * sends is not kept.
 */
using UnityEngine;
using UnityEngine.Networking;
using Unity;

public class TamerProfile : MessageBase {
	public int connectionId;
	public int tamerId;
	public string name;
	public string[] party;
	public int spriteId;
	public int paletteId;
	/// <summary>
	/// Whole-number weight; the roster message widens it to double when it is copied.
	/// </summary>
	public int weight;
	public string slogan;
	public string prizeMonster;

	public override string ToString ()
	{
		// For example, id 7, name Ann, 3 party entries, sprite 2, palette 4 and slogan Hi give
		// 7|AnnParty:3|2|4|Hi.
		return tamerId.ToString() + "|" + name + "Party:" + party.Length.ToString() + "|" + spriteId.ToString() + "|" + paletteId.ToString() + "|" + slogan;
	}

	public override void Serialize(NetworkWriter writer)
	{
		writer.WritePackedUInt32 ((uint)connectionId);
		writer.WritePackedUInt32 ((uint)tamerId);
		writer.Write(name);
		GeneratedNetworkCode._WriteArrayString_None(writer, party);
		writer.WritePackedUInt32 ((uint)spriteId);
		writer.WritePackedUInt32 ((uint)paletteId);
		writer.WritePackedUInt32 ((uint)weight);
		writer.Write (slogan);
		writer.Write (prizeMonster);
	}

	public override void Deserialize(NetworkReader reader)
	{
		connectionId = (int)reader.ReadPackedUInt32 ();
		tamerId = (int)reader.ReadPackedUInt32 ();
		name = reader.ReadString();
		party = GeneratedNetworkCode._ReadArrayString_None(reader);
		spriteId = (int)reader.ReadPackedUInt32 ();
		paletteId = (int)reader.ReadPackedUInt32 ();
		weight = (int)reader.ReadPackedUInt32 ();
		slogan = reader.ReadString ();
		prizeMonster = reader.ReadString ();
	}
}
