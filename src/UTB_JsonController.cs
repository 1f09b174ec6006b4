/*
 * Thin wrappers over Json.NET serialization and generic deserialization with default settings.
 */
using System;
using Newtonsoft.Json;

public class UTB_JsonController
{
    public static string GetJSONFromObject(object val)
    {
        return JsonConvert.SerializeObject(val);
    }

    public static T GetValueFromJSON<T>(String json)
    {
        return JsonConvert.DeserializeObject<T>(json);
    }
}
