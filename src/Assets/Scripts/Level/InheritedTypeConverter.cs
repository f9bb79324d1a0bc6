using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

// Reads a property of the abstract type T as the first registered subtype whose selector accepts the JSON object.
public class InheritedTypeConverter<T> : JsonConverter
{
    private readonly List<KeyValuePair<Func<JObject, bool>, Func<object>>> selectors = new List<KeyValuePair<Func<JObject, bool>, Func<object>>>();

    public override bool CanWrite => false;

    public void AddSelector<TSub>(Func<JObject, bool> selector) where TSub : T, new()
    {
        selectors.Add(new KeyValuePair<Func<JObject, bool>, Func<object>>(selector, () => new TSub()));
    }

    // Only T itself: the subtypes are populated by the same serializer without coming back here.
    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(T);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        if (reader.TokenType == JsonToken.Null)
            return null;

        var jsonObj = JObject.Load(reader);
        foreach (var selector in selectors)
        {
            if (!selector.Key(jsonObj))
                continue;

            var result = selector.Value();
            using (var subReader = jsonObj.CreateReader())
                serializer.Populate(subReader, result);
            return result;
        }

        throw new JsonSerializationException($"No {typeof(T).Name} type matches {jsonObj.ToString(Formatting.None)}.");
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        throw new NotSupportedException();
    }
}
