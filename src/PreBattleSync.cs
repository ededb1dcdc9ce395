/*
 * Carries a tamer's chosen monster index, party and item list before a battle; the server forwards
 * it unchanged to the tamer named by tamerId.
 */
using UnityEngine;
using UnityEngine.Networking;
using Unity;

public class PreBattleSync : MessageBase {
	public int tamerId;
	/// <summary>
	/// -1 marks no selection and survives the unsigned packing, because (uint)-1 is 4294967295 and
	/// casting that back to int gives -1.
	/// </summary>
	public int selectedMonster = -1;
	public string[] party;
	public string[] itemList;

	public override void Serialize(NetworkWriter writer)
	{
		writer.WritePackedUInt32 ((uint)tamerId);
		writer.WritePackedUInt32 ((uint)selectedMonster);
		GeneratedNetworkCode._WriteArrayString_None (writer, party);
		GeneratedNetworkCode._WriteArrayString_None (writer, itemList);
	}

	public override void Deserialize(NetworkReader reader)
	{
		tamerId = (int)reader.ReadPackedUInt32 ();
		selectedMonster = (int)reader.ReadPackedUInt32 ();
		party = GeneratedNetworkCode._ReadArrayString_None (reader);
		itemList = GeneratedNetworkCode._ReadArrayString_None (reader);
	}
}
