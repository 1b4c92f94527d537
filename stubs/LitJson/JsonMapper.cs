// Stand-in for LitJson's JsonMapper: ToJson writes an object's public fields and properties as JSON, through System.Text.Json.
using System.Text.Json;

namespace LitJson
{
	public class JsonMapper
	{
		static readonly JsonSerializerOptions m_options = new JsonSerializerOptions { IncludeFields = true };

		public static string ToJson(object obj)
		{
			// A null obj throws here through GetType, unlike LitJson, which writes null.
			return JsonSerializer.Serialize(obj, obj.GetType(), m_options);
		}
	}
}
