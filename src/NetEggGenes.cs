/*
 * Sends a whole pool of monster extract strings in one message, written and read as a single
 * string array.
 */
using UnityEngine;
using UnityEngine.Networking;
using Unity;

public class NetEggGenes : MessageBase {
	public string[] monExtracts = new string[0];

	public override void Serialize(NetworkWriter writer)
	{
		GeneratedNetworkCode._WriteArrayString_None(writer, monExtracts);
	}

	public override void Deserialize(NetworkReader reader)
	{
		monExtracts = GeneratedNetworkCode._ReadArrayString_None(reader);
	}
}
