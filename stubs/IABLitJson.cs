// Stand-in for the billing plugin's own copy of LitJson (namespace IABLitJson): hands on to the LitJson package.
namespace IABLitJson
{
	public static class JsonMapper
	{
		public static T ToObject<T>(string json)
		{
			return LitJson.JsonMapper.ToObject<T>(json);
		}
	}
}
