// Stand-in of the UnitySerializer plug-in: objects to and from JSON (System.Text.Json), public members and those marked [SerializeThis].
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class SerializeThisAttribute : Attribute { }

namespace Serialization
{
	public static class UnitySerializer
	{
		private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
		{
			IncludeFields = true,
			NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { AddMarkedMembers } },
			Converters = { new PairListConverter() }
		};

		public static void Serialize(object item, Stream stream)
		{
			JsonSerializer.Serialize(stream, item, item == null ? typeof(object) : item.GetType(), Options);
		}

		public static T Deserialize<T>(Stream stream)
		{
			var buffer = new MemoryStream();
			stream.CopyTo(buffer);
			byte[] bytes = buffer.ToArray();
			int length = bytes.Length;
			while (length > 0 && bytes[length - 1] == 0) length--;
			return JsonSerializer.Deserialize<T>(new ReadOnlySpan<byte>(bytes, 0, length), Options);
		}

		private static void AddMarkedMembers(JsonTypeInfo info)
		{
			if (info.Kind != JsonTypeInfoKind.Object) return;
			const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
			for (var type = info.Type; type != null && type != typeof(object); type = type.BaseType)
			{
				foreach (var field in type.GetFields(flags))
				{
					if (!field.IsDefined(typeof(SerializeThisAttribute))) continue;
					var member = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
					member.Get = field.GetValue;
					member.Set = field.SetValue;
					info.Properties.Add(member);
				}
				foreach (var property in type.GetProperties(flags))
				{
					if (!property.IsDefined(typeof(SerializeThisAttribute))) continue;
					var member = info.CreateJsonPropertyInfo(property.PropertyType, property.Name);
					member.Get = property.GetValue;
					member.Set = property.SetValue;
					info.Properties.Add(member);
				}
			}
		}

		private class PairListConverter : JsonConverterFactory
		{
			public override bool CanConvert(Type type)
			{
				return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>) && type.GetGenericArguments()[0] != typeof(string);
			}

			public override JsonConverter CreateConverter(Type type, JsonSerializerOptions options)
			{
				return (JsonConverter)Activator.CreateInstance(typeof(PairList<,>).MakeGenericType(type.GetGenericArguments()));
			}
		}

		private class PairList<TKey, TValue> : JsonConverter<Dictionary<TKey, TValue>>
		{
			public override Dictionary<TKey, TValue> Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
			{
				var dictionary = new Dictionary<TKey, TValue>();
				foreach (var pair in JsonSerializer.Deserialize<List<KeyValuePair<TKey, TValue>>>(ref reader, options)) dictionary[pair.Key] = pair.Value;
				return dictionary;
			}

			public override void Write(Utf8JsonWriter writer, Dictionary<TKey, TValue> value, JsonSerializerOptions options)
			{
				JsonSerializer.Serialize(writer, new List<KeyValuePair<TKey, TValue>>(value), options);
			}
		}
	}
}
