// Replacement for the common Unity JSON.cs parser (JSON.JsonDecode): the parsing is handed to the
// LitJson package, and its JsonData is turned into what JsonDecode gives: Hashtable for an
// object, ArrayList for an array, string, double for any number, bool, or null (also for text
// that is not JSON).
using System.Collections;
using LitJson;

public class JSON
{
	public static object JsonDecode(string json)
	{
		try
		{
			return Convert(JsonMapper.ToObject(json));
		}
		catch (JsonException)
		{
			return null;
		}
	}

	private static object Convert(JsonData data)
	{
		if (data == null)
			return null;
		switch (data.GetJsonType())
		{
			case JsonType.Object:
				Hashtable table = new Hashtable();
				foreach (string key in data.Keys)
					table[key] = Convert(data[key]);
				return table;
			case JsonType.Array:
				ArrayList list = new ArrayList();
				for (int i = 0; i < data.Count; i++)
					list.Add(Convert(data[i]));
				return list;
			case JsonType.String:
				return (string)data;
			case JsonType.Int:
				return (double)(int)data;
			case JsonType.Long:
				return (double)(long)data;
			case JsonType.Double:
				return (double)data;
			case JsonType.Boolean:
				return (bool)data;
			default:
				return null;
		}
	}
}
