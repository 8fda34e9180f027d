using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Sytato.Utility;
using Sytato.Utility.Json;
using Lorvinix.Sync;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lorvinix.Documents.Contracts.ResourceLists
{
	/// <summary>
	/// A list of resources, saved in a sync item's JSON as an object whose "kind" names the list's class (the
	/// kinds of the parameters-dictionary form, "All", "Top" …).
	/// </summary>
	[JsonConverter(typeof(ResourceListJsonConverter))]
	public abstract class ResourceList : IHasEquivalence<ResourceList>
	{
		/// <summary>
		/// The kind of the list: the value under the empty key of its parameters dictionary.
		/// </summary>
		[JsonIgnore]
		public abstract string Kind { get; }

		/// <summary>
		/// Reads a list saved as a parameters dictionary; a composite list's other entries are its providers'
		/// dictionaries. An unknown kind throws <see cref="ArgumentOutOfRangeException"/>.
		/// </summary>
		public static ResourceList LoadFromParametersDictionary(ParametersDictionary dictionary)
		{
			switch (dictionary[""])
			{
			case "All":
				return new AllResourceList { Title = dictionary.GetValueOrDefault("Title"), ResourceType = dictionary.GetValueOrDefault("ResourceType") };
			case "ByDataType":
				return new ByDataTypeResourceList { Title = dictionary.GetValueOrDefault("Title"), DataType = dictionary.GetValueOrDefault("DataType") };
			case "Composite":
				return new CompositeResourceList { Providers = dictionary.Where(x => x.Key != "").Select(x => LoadFromParametersDictionary(new ParametersDictionary(x.Value))).ToReadOnlyCollection() };
			case "Collection":
				return new CollectionResourceList { CollectionName = dictionary.GetValueOrDefault("CollectionName"), ResourceType = dictionary.GetValueOrDefault("ResourceType") };
			case "GroupedText":
				return new GroupedTextResourceList { Title = dictionary.GetValueOrDefault("Title"), ResourceIds = SplitIds(dictionary) };
			case "Multiple":
				return new MultipleResourceList { ResourceIds = SplitIds(dictionary) };
			case "MyContent":
				return new MyContentResourceList { Title = dictionary.GetValueOrDefault("Title") };
			case "Open":
				return new OpenResourceList { Title = dictionary.GetValueOrDefault("Title"), ResourceType = dictionary.GetValueOrDefault("ResourceType") };
			case "Single":
				return new SingleResourceList { ResourceId = dictionary.GetValueOrDefault("ResourceId") };
			case "Top":
				return new TopResourceList { Title = dictionary.GetValueOrDefault("Title"), DataType = dictionary.GetValueOrDefault("DataType"), ResultLimit = int.Parse(dictionary["ResultLimit"]), ResourceType = dictionary.GetValueOrDefault("ResourceType") };
			default:
				throw new ArgumentOutOfRangeException(nameof(dictionary), "Unknown resource list kind '" + dictionary[""] + "'.");
			}
		}

		/// <summary>
		/// Throws <see cref="SyncItemException"/> if a member the kind needs is missing.
		/// </summary>
		/// <summary>
		/// The saved form <see cref="LoadFromParametersDictionary"/> reads: the kind under the empty key, then the list's
		/// members (a composite list's providers each under its position).
		/// </summary>
		public ParametersDictionary ToParametersDictionary()
		{
			var keysAndValues = new List<string> { "", Kind };
			var composite = this as CompositeResourceList;
			if (composite != null)
			{
				int position = 0;
				foreach (ResourceList provider in composite.Providers ?? Enumerable.Empty<ResourceList>())
					keysAndValues.AddRange(new[] { (++position).ToString(System.Globalization.CultureInfo.InvariantCulture), provider.ToParametersDictionary().ToString() });
			}
			else
			{
				foreach (string name in new[] { "Title", "ResourceType", "DataType", "CollectionName", "ResourceId", "ResourceIds", "ResultLimit" })
				{
					object value = GetType().GetProperty(name)?.GetValue(this);
					if (value is IEnumerable<string> ids)
						value = string.Join(",", ids);
					else if (value is int number)
						value = number.ToString(System.Globalization.CultureInfo.InvariantCulture);
					if (value != null)
						keysAndValues.AddRange(new[] { name, (string) value });
				}
			}
			return new ParametersDictionary(keysAndValues.ToArray());
		}

		public void Validate()
		{
			foreach (string name in RequiredMembers)
			{
				object value = GetType().GetProperty(name).GetValue(this);
				if (value == null || value as string == "")
					throw new SyncItemException(Kind + " resource list missing " + name + ".");
			}
			ValidateCore();
		}

		/// <summary>
		/// A copy that shares nothing changeable with this list.
		/// </summary>
		public ResourceList Clone()
		{
			return JsonUtility.FromJson<ResourceList>(JsonUtility.ToJson(this));
		}

		public bool IsEquivalentTo(ResourceList other)
		{
			return other != null && other.Kind == Kind && JsonUtility.ToJson(other) == JsonUtility.ToJson(this);
		}

		protected abstract IEnumerable<string> RequiredMembers { get; }

		protected virtual void ValidateCore()
		{
		}

		internal static ResourceList Create(string kind)
		{
			switch (kind)
			{
			case "All": return new AllResourceList();
			case "ByDataType": return new ByDataTypeResourceList();
			case "Composite": return new CompositeResourceList();
			case "Collection": return new CollectionResourceList();
			case "GroupedText": return new GroupedTextResourceList();
			case "Multiple": return new MultipleResourceList();
			case "MyContent": return new MyContentResourceList();
			case "Open": return new OpenResourceList();
			case "Single": return new SingleResourceList();
			case "Top": return new TopResourceList();
			default: throw new JsonSerializationException("Unknown resource list kind '" + kind + "'.");
			}
		}

		private static ReadOnlyCollection<string> SplitIds(ParametersDictionary dictionary)
		{
			string resourceIds = dictionary.GetValueOrDefault("ResourceIds");
			return resourceIds == null ? null : resourceIds.Split(',').ToReadOnlyCollection();
		}
	}

	/// <summary>
	/// Writes a resource list as {"kind": …, its members…} and reads it back as the class the kind names.
	/// </summary>
	public sealed class ResourceListJsonConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return typeof(ResourceList).IsAssignableFrom(objectType);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			var list = (ResourceList) value;
			var json = new JObject { ["kind"] = list.Kind };
			foreach (var member in GetMembers(list.GetType()))
			{
				object memberValue = member.Key.GetValue(list);
				if (memberValue != null)
					json[member.Value] = JToken.FromObject(memberValue, serializer);
			}
			json.WriteTo(writer);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
				return null;
			var json = JObject.Load(reader);
			ResourceList list = ResourceList.Create((string) json["kind"]);
			foreach (var member in GetMembers(list.GetType()))
			{
				JToken memberValue = json[member.Value];
				if (memberValue != null && memberValue.Type != JTokenType.Null)
					member.Key.SetValue(list, memberValue.ToObject(member.Key.PropertyType, serializer));
			}
			return list;
		}

		private static IEnumerable<KeyValuePair<PropertyInfo, string>> GetMembers(Type type)
		{
			return type.GetProperties().Select(x => new KeyValuePair<PropertyInfo, string>(x, x.GetCustomAttribute<JsonPropertyAttribute>()?.PropertyName)).Where(x => x.Value != null);
		}
	}
}
