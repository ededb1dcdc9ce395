/*
 * Serializes arrays of strings, ints, doubles and Tamer values for UNET messages, all in one wire
 * format: a 16-bit element count followed by each element in order. Each _Read method reads the
 * count, allocates an array of that size and pulls the elements back in the same order, so it must
 * use the same element encoding as the writer it is paired with. The lettered Write methods repeat
 * the string or int writer exactly, so their output is read by _ReadArrayString_None or
 * _ReadArrayInt32_None. No state is shared, and each method works only on the writer or reader
 * passed in.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Runtime.InteropServices;
namespace Unity {
[StructLayout (LayoutKind.Auto, CharSet = CharSet.Auto)]
public class GeneratedNetworkCode  {
	/// <summary>
	/// A null array is written as a count of zero, the same bytes as an empty array.
	/// </summary>
	public static void _WriteArrayString_None (NetworkWriter writer, string[] value) {
		if (value == null) {
			writer.Write ((ushort)0);
			return;
		}
		// The count goes out as a ushort, two bytes ahead of the elements.
		ushort length = (ushort)(value.Length);
		writer.Write (length);
		for (ushort i = 0; i < value.Length; i++) {
			writer.Write (value [i]);
		}
		return;
	}
	/// <summary>
	/// Reads the count written by _WriteArrayString_None or any WriteStringArray method, then that
	/// many strings.
	/// </summary>
	public static string[] _ReadArrayString_None (NetworkReader reader) {
		int num = reader.ReadUInt16 ();
		// A zero count yields a new empty array rather than null, so a null array that was written
		// arrives as empty.
		if (num == 0) {
			return new string[0];
		}
		string[] array = new string[num];
		for (int i = 0; i < num; i++) {
			array [i] = reader.ReadString ();
		}
		return array;
	}
	/// <summary>
	/// Ints are cast to uint and packed; -1 goes out as 4294967295, and _ReadArrayInt32_None casts
	/// it back to -1.
	/// </summary>
	public static void _WriteArrayInt32_None (NetworkWriter writer, int[] value) {
		if (value == null) {
			writer.Write ((ushort)0);
			return;
		}
		ushort length = (ushort)(value.Length);
		writer.Write (length);
		for (ushort i = 0; i < value.Length; i++) {
			writer.WritePackedUInt32 ((uint)value [i]);
		}
		return;
	}
	/// <summary>
	/// Same bytes as _WriteArrayInt32_None, so it is read with _ReadArrayInt32_None.
	/// </summary>
	public static void WriteInt32ArrayA (NetworkWriter writer, int[] value) {
		if (value == null) {
			writer.Write ((ushort)0);
			return;
		}
		ushort length = (ushort)(value.Length);
		writer.Write (length);
		for (ushort i = 0; i < value.Length; i++) {
			writer.WritePackedUInt32 ((uint)value [i]);
		}
		return;
	}
	/// <summary>
	/// Same bytes as _WriteArrayString_None, so it is read with _ReadArrayString_None.
	/// </summary>
	public static void WriteStringArrayA (NetworkWriter writer, string[] value) {
		if (value == null) {
			writer.Write ((ushort)0);
			return;
		}
		ushort length = (ushort)(value.Length);
		writer.Write (length);
		for (ushort i = 0; i < value.Length; i++) {
			writer.Write (value [i]);
		}
		return;
	}
	/// <summary>
	/// Same encoding as WriteInt32ArrayA.
	/// </summary>
	public static void WriteInt32ArrayB (NetworkWriter writer, int[] value) {
		if (value == null) {
			writer.Write ((ushort)0);
			return;
		}
		ushort length = (ushort)(value.Length);
		writer.Write (length);
		for (ushort i = 0; i < value.Length; i++) {
			writer.WritePackedUInt32 ((uint)value [i]);
		}
		return;
	}
	public static void WriteInt32ArrayC (NetworkWriter writer, int[] value) {
		if (value == null) {
			writer.Write ((ushort)0);
			return;
		}
		ushort length = (ushort)(value.Length);
		writer.Write (length);
		for (ushort i = 0; i < value.Length; i++) {
			writer.WritePackedUInt32 ((uint)value [i]);
		}
		return;
	}
	/// <summary>
	/// Same encoding as WriteStringArrayA.
	/// </summary>
	public static void WriteStringArrayB (NetworkWriter writer, string[] value) {
		if (value == null) {
			writer.Write ((ushort)0);
			return;
		}
		ushort length = (ushort)(value.Length);
		writer.Write (length);
		for (ushort i = 0; i < value.Length; i++) {
			writer.Write (value [i]);
		}
		return;
	}
	/// <summary>
	/// Doubles are written at full width rather than packed, and _ReadArrayDouble_None reads them
	/// back with ReadDouble.
	/// </summary>
	public static void _WriteArrayDouble_None (NetworkWriter writer, double[] value) {
		if (value == null) {
			writer.Write ((ushort)0);
			return;
		}
		ushort length = (ushort)(value.Length);
		writer.Write (length);
		for (ushort i = 0; i < value.Length; i++) {
			writer.Write (value [i]);
		}
		return;
	}
	public static void WriteStringArrayC (NetworkWriter writer, string[] value) {
		if (value == null) {
			writer.Write ((ushort)0);
			return;
		}
		ushort length = (ushort)(value.Length);
		writer.Write (length);
		for (ushort i = 0; i < value.Length; i++) {
			writer.Write (value [i]);
		}
		return;
	}
	/// <summary>
	/// Mirror of the int writers: it reads packed uints and casts each back to int, which restores
	/// negative values.
	/// </summary>
	public static int[] _ReadArrayInt32_None (NetworkReader reader) {
		int num = reader.ReadUInt16 ();
		if (num == 0) {
			return new int[0];
		}
		int[] array = new int[num];
		for (int i = 0; i < num; i++) {
			array [i] = (int)reader.ReadPackedUInt32 ();
		}
		return array;
	}
	public static double[] _ReadArrayDouble_None (NetworkReader reader) {
		int num = reader.ReadUInt16 ();
		if (num == 0) {
			return new double[0];
		}
		double[] array = new double[num];
		for (int i = 0; i < num; i++) {
			array [i] = reader.ReadDouble ();
		}
		return array;
	}
	public static void WriteInt32ArrayD (NetworkWriter writer, int[] value) {
		if (value == null) {
			writer.Write ((ushort)0);
			return;
		}
		ushort length = (ushort)(value.Length);
		writer.Write (length);
		for (ushort i = 0; i < value.Length; i++) {
			writer.WritePackedUInt32 ((uint)value [i]);
		}
		return;
	}
	/// <summary>
	/// Writes no bytes for a Tamer, and _ReadTamer_None reads none; the two must stay in step, or
	/// every later value in the stream shifts.
	/// </summary>
	public static void _WriteTamer_None (NetworkWriter writer, Tamer value) {
		return;
	}
	/// <summary>
	/// Writes the count, then calls _WriteTamer_None once per element, so the payload is the
	/// two-byte count alone.
	/// </summary>
	public static void _WriteArrayTamer_None (NetworkWriter writer, Tamer[] value) {
		if (value == null) {
			writer.Write ((ushort)0);
			return;
		}
		ushort length = (ushort)(value.Length);
		writer.Write (length);
		for (ushort i = 0; i < value.Length; i++) {
			_WriteTamer_None (writer, value [i]);
		}
		return;
	}
	/// <summary>
	/// Consumes nothing from the reader and returns a new Tamer from its parameterless constructor.
	/// </summary>
	public static Tamer _ReadTamer_None (NetworkReader reader) {
		Tamer val = new Tamer ();
		return val;
	}
	/// <summary>
	/// Reads the count and creates that many fresh Tamer objects, returning an empty array when the
	/// count is zero.
	/// </summary>
	public static Tamer[] _ReadArrayTamer_None (NetworkReader reader) {
		int num = reader.ReadUInt16 ();
		if (num == 0) {
			return new Tamer[0];
		}
		Tamer[] array = new Tamer[num];
		for (int i = 0; i < num; i++) {
			array [i] = _ReadTamer_None (reader);
		}
		return array;
	}
	/// <summary>
	/// Same encoding as WriteStringArrayA.
	/// </summary>
	public static void WriteStringArrayD (NetworkWriter writer, string[] value) {
		if (value == null) {
			writer.Write ((ushort)0);
			return;
		}
		ushort length = (ushort)(value.Length);
		writer.Write (length);
		for (ushort i = 0; i < value.Length; i++) {
			writer.Write (value [i]);
		}
		return;
	}
	public static void WriteStringArrayE (NetworkWriter writer, string[] value) {
		if (value == null) {
			writer.Write ((ushort)0);
			return;
		}
		ushort length = (ushort)(value.Length);
		writer.Write (length);
		for (ushort i = 0; i < value.Length; i++) {
			writer.Write (value [i]);
		}
		return;
	}
	public static void WriteStringArrayF (NetworkWriter writer, string[] value) {
		if (value == null) {
			writer.Write ((ushort)0);
			return;
		}
		ushort length = (ushort)(value.Length);
		writer.Write (length);
		for (ushort i = 0; i < value.Length; i++) {
			writer.Write (value [i]);
		}
		return;
	}
	public static void WriteStringArrayG (NetworkWriter writer, string[] value) {
		if (value == null) {
			writer.Write ((ushort)0);
			return;
		}
		ushort length = (ushort)(value.Length);
		writer.Write (length);
		for (ushort i = 0; i < value.Length; i++) {
			writer.Write (value [i]);
		}
		return;
	}
	/// <summary>
	/// Same encoding as WriteInt32ArrayA.
	/// </summary>
	public static void WriteInt32ArrayE (NetworkWriter writer, int[] value) {
		if (value == null) {
			writer.Write ((ushort)0);
			return;
		}
		ushort length = (ushort)(value.Length);
		writer.Write (length);
		for (ushort i = 0; i < value.Length; i++) {
			writer.WritePackedUInt32 ((uint)value [i]);
		}
		return;
	}
	public static void WriteStringArrayH (NetworkWriter writer, string[] value) {
		if (value == null) {
			writer.Write ((ushort)0);
			return;
		}
		ushort length = (ushort)(value.Length);
		writer.Write (length);
		for (ushort i = 0; i < value.Length; i++) {
			writer.Write (value [i]);
		}
		return;
	}
	/// <summary>
	/// Same encoding as WriteStringArrayA.
	/// </summary>
	public static void WriteStringArrayI (NetworkWriter writer, string[] value) {
		if (value == null) {
			writer.Write ((ushort)0);
			return;
		}
		ushort length = (ushort)(value.Length);
		writer.Write (length);
		for (ushort i = 0; i < value.Length; i++) {
			writer.Write (value [i]);
		}
		return;
	}
}
}
