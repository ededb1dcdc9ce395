/*
 * Reads values out of an XDocument laid out as a root element holding repeated record elements,
 * each with an "id" child and named value children. Every method splits a slash-separated path,
 * scans all "id" elements under root/record to find the ordinal of the one equal to index, then
 * walks the elements named by the later path parts and takes the one at that same ordinal. The
 * ordinals line up only when each record has exactly one id and one element of the requested name.
 * No state is kept between calls.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

public class scriptUtility : MonoBehaviour
{
	public string XMLGrabElementString(XDocument xmlDoc, string path, int index)
	{
		string result = string.Empty;
		string[] pathParts = path.Split(new string[] { "/" }, System.StringSplitOptions.None);
		int matchPosition = -1;
		// pathParts[0] names the root and pathParts[1] the record, so path needs at least three
		// parts. The loop does not break, so with duplicate ids the last match wins, and an id
		// that is not an integer makes int.Parse throw.
		IEnumerable<XElement> elements = xmlDoc.Elements((XName)pathParts[0]).Elements((XName)pathParts[1]).Elements((XName)"id");
		int position = 0;
		foreach (XElement idElement in elements)
		{
			if (int.Parse(idElement.Value) == index)
			{
				matchPosition = position;
			}
			position++;
		}
		// With no matching id, matchPosition stays -1 and never equals position, so the empty
		// string is returned.
		elements = xmlDoc.Elements((XName)pathParts[0]).Elements((XName)pathParts[1]).Elements((XName)pathParts[2]);
		position = 0;
		foreach (XElement valueElement in elements)
		{
			if (position == matchPosition)
			{
				result = valueElement.Value;
				break;
			}
			position++;
		}
		return result;
	}

	public int XMLGrabElementInt(XDocument xmlDoc, string path, int index)
	{
		int result = -1;
		// A negative index returns 0 without reading the document, while a non-negative index with
		// no match returns -1.
		if (index > -1)
		{
			string[] pathParts = path.Split(new string[] { "/" }, System.StringSplitOptions.None);
			int matchPosition = -1;
			IEnumerable<XElement> elements = xmlDoc.Elements((XName)pathParts[0]).Elements((XName)pathParts[1]).Elements((XName)"id");
			int position = 0;
			foreach (XElement idElement in elements)
			{
				if (int.Parse(idElement.Value) == index)
				{
					matchPosition = position;
				}
				position++;
			}
			elements = xmlDoc.Elements((XName)pathParts[0]).Elements((XName)pathParts[1]).Elements((XName)pathParts[2]);
			position = 0;
			foreach (XElement valueElement in elements)
			{
				if (position == matchPosition)
				{
					result = int.Parse(valueElement.Value);
					break;
				}
				position++;
			}
		}
		else
		{
			result = 0;
		}
		return result;
	}

	public double XMLGrabElementDouble(XDocument xmlDoc, string path, int index)
	{
		// Stays -1.0 when no record matches. Parsing uses the invariant culture, so "1.5" reads
		// the same under any locale.
		double result = -1.0;
		string[] pathParts = path.Split(new string[] { "/" }, System.StringSplitOptions.None);
		int matchPosition = -1;
		IEnumerable<XElement> elements = xmlDoc.Elements((XName)pathParts[0]).Elements((XName)pathParts[1]).Elements((XName)"id");
		int position = 0;
		foreach (XElement idElement in elements)
		{
			if (int.Parse(idElement.Value) == index)
			{
				matchPosition = position;
			}
			position++;
		}
		elements = xmlDoc.Elements((XName)pathParts[0]).Elements((XName)pathParts[1]).Elements((XName)pathParts[2]);
		position = 0;
		foreach (XElement valueElement in elements)
		{
			if (position == matchPosition)
			{
				result = double.Parse(valueElement.Value, System.Globalization.CultureInfo.InvariantCulture);
				break;
			}
			position++;
		}
		return result;
	}

	public float XMLGrabElementFloat(XDocument xmlDoc, string path, int index)
	{
		// Stays -1 when no record matches. Unlike the double version, float.Parse here uses the
		// current culture.
		float result = -1f;
		string[] pathParts = path.Split(new string[] { "/" }, System.StringSplitOptions.None);
		int matchPosition = -1;
		IEnumerable<XElement> elements = xmlDoc.Elements((XName)pathParts[0]).Elements((XName)pathParts[1]).Elements((XName)"id");
		int position = 0;
		foreach (XElement idElement in elements)
		{
			if (int.Parse(idElement.Value) == index)
			{
				matchPosition = position;
			}
			position++;
		}
		elements = xmlDoc.Elements((XName)pathParts[0]).Elements((XName)pathParts[1]).Elements((XName)pathParts[2]);
		position = 0;
		foreach (XElement valueElement in elements)
		{
			if (position == matchPosition)
			{
				result = float.Parse(valueElement.Value);
				break;
			}
			position++;
		}
		return result;
	}

	/// <summary>
	/// Returns the values of every child named pathParts[depth + 1] under the element found at the
	/// matched ordinal, or an empty array when no id matches.
	/// </summary>
	public string[] XMLGrabSet(XDocument xmlDoc, string path, int index, int depth)
	{
		string[] result = new string[0];
		string[] pathParts = path.Split(new string[] { "/" }, System.StringSplitOptions.None);
		int matchPosition = -1;
		IEnumerable<XElement> elements = xmlDoc.Elements((XName)pathParts[0]).Elements((XName)pathParts[1]).Elements((XName)"id");
		int position = 0;
		foreach (XElement idElement in elements)
		{
			if (int.Parse(idElement.Value) == index)
			{
				matchPosition = position;
			}
			position++;
		}
		elements = null;
		// depth 1 takes the records themselves, and 2 or 3 go one or two levels deeper. Any other
		// depth leaves elements null, so the foreach below throws NullReferenceException.
		if (depth == 1)
		{
			elements = xmlDoc.Elements((XName)pathParts[0]).Elements((XName)pathParts[1]);
		}
		if (depth == 2)
		{
			elements = xmlDoc.Elements((XName)pathParts[0]).Elements((XName)pathParts[1]).Elements((XName)pathParts[2]);
		}
		if (depth == 3)
		{
			elements = xmlDoc.Elements((XName)pathParts[0]).Elements((XName)pathParts[1]).Elements((XName)pathParts[2]).Elements((XName)pathParts[3]);
		}
		position = 0;
		foreach (XElement valueElement in elements)
		{
			if (position == matchPosition)
			{
				int childDepth = depth + 1;
				IEnumerable<XElement> children;

				string stringToSplit = string.Empty;

				children = valueElement.Elements((XName)pathParts[childDepth]);
				foreach (XElement child in children)
				{
					// Each value gets a trailing "|", so children "a" and "b" build "a|b|".
					stringToSplit += child.Value + "|";
				}

				// Splitting "a|b|" gives {"a", "b", ""}, so the array always ends with an empty
				// entry. With no children the result is {""}, and a value that itself contains "|"
				// becomes several entries.
				result = stringToSplit.Split(new string[] { "|" }, System.StringSplitOptions.None);



				break;
			}
			position++;
		}
		return result;
	}
}
