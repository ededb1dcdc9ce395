/*
 * Holds an array of connection ids and an array of Tamer records, written and read in that order;
 * both sides must keep the same order.
 */
using UnityEngine;
using UnityEngine.Networking;
using Unity;

public class RequestTamerListing : MessageBase {
	public int[] connectionID;
	public Tamer[] tamerList;
	public override void Serialize(NetworkWriter writer)
	{
		GeneratedNetworkCode._WriteArrayInt32_None(writer, connectionID);
		GeneratedNetworkCode._WriteArrayTamer_None(writer, tamerList);
	}

	public override void Deserialize(NetworkReader reader)
	{
		connectionID = GeneratedNetworkCode._ReadArrayInt32_None(reader);
		tamerList = GeneratedNetworkCode._ReadArrayTamer_None(reader);
	}
}
