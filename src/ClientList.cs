/*
 * Carries the tamer roster to a client as parallel arrays, where index i in every array describes
 * the same tamer. The server sizes all arrays at once with Fill, writes each slot and sends the
 * message. Serialize and Deserialize move the eight arrays in one fixed order, and both ends must
 * keep that order identical for the fields to line up.
 */
using UnityEngine;
using UnityEngine.Networking;
using Unity;

public class ClientList : MessageBase {
	/// <summary>
	/// Every array starts empty rather than null, so Fill's CopyTo always has a source even before
	/// any sizing.
	/// </summary>
	public int[] connectionId = new int[0];
	public int[] tamerId = new int[0];
	public string[] name = new string[0];
	public int[] spriteID = new int[0];
	public int[] paletteID = new int[0];
	public string[] slogan = new string[0];
	public double[] weight = new double[0];
	public string[] prizeMonster = new string[0];

	/// <summary>
	/// Resizes all eight arrays to length i, keeping existing entries at the front and leaving new
	/// slots as 0 or null. i must be at least each array's current length, because CopyTo into a
	/// shorter array throws; for example, Fill(3) on fresh arrays gives three zeros in each int
	/// array and three nulls in each string array.
	/// </summary>
	public void Fill(int i){

		int[] tempInt1 = new int[i];
		connectionId.CopyTo(tempInt1, 0);
		connectionId = tempInt1;

		int[] tempInt2 = new int[i];
		tamerId.CopyTo(tempInt2, 0);
		tamerId = tempInt2;

		string[] tempString1 = new string[i];
		name.CopyTo(tempString1, 0);
		name = tempString1;

		int[] tempInt3 = new int[i];
		spriteID.CopyTo(tempInt3, 0);
		spriteID = tempInt3;

		int[] tempInt4 = new int[i];
		paletteID.CopyTo(tempInt4, 0);
		paletteID = tempInt4;

		string[] tempString2 = new string[i];
		slogan.CopyTo(tempString2, 0);
		slogan = tempString2;

		double[] tempDouble = new double[i];
		weight.CopyTo(tempDouble, 0);
		weight = tempDouble;

		string[] tempString3 = new string[i];
		prizeMonster.CopyTo(tempString3, 0);
		prizeMonster = tempString3;
	}

	public override void Serialize(NetworkWriter writer)
	{
		GeneratedNetworkCode._WriteArrayInt32_None(writer, connectionId);
		GeneratedNetworkCode._WriteArrayInt32_None(writer, tamerId);
		GeneratedNetworkCode._WriteArrayString_None(writer, name);
		GeneratedNetworkCode._WriteArrayInt32_None(writer, spriteID);
		GeneratedNetworkCode._WriteArrayInt32_None(writer, paletteID);
		GeneratedNetworkCode._WriteArrayString_None(writer, slogan);
		GeneratedNetworkCode._WriteArrayDouble_None(writer, weight);
		GeneratedNetworkCode._WriteArrayString_None(writer, prizeMonster);
	}

	public override void Deserialize(NetworkReader reader)
	{
		connectionId = GeneratedNetworkCode._ReadArrayInt32_None(reader);
		tamerId = GeneratedNetworkCode._ReadArrayInt32_None(reader);
		name = GeneratedNetworkCode._ReadArrayString_None(reader);
		spriteID = GeneratedNetworkCode._ReadArrayInt32_None(reader);
		paletteID = GeneratedNetworkCode._ReadArrayInt32_None(reader);
		slogan = GeneratedNetworkCode._ReadArrayString_None(reader);
		weight = GeneratedNetworkCode._ReadArrayDouble_None(reader);
		prizeMonster = GeneratedNetworkCode._ReadArrayString_None(reader);
	}
}
