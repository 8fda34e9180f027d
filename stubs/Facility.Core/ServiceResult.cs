// Stand-in for Facility.Core's ServiceResult and ServiceResult<T> (the maker's package, not served): the success or
// failure of a service call, with its JSON form {"value": …} or {"error": {"code": …, "message": …}} for the results
// that batch responses carry per item.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facility.Core
{
	/// <summary>
	/// A success, or a failure with its error.
	/// </summary>
	[JsonConverter(typeof(ServiceResultJsonConverter))]
	public class ServiceResult
	{
		internal ServiceResult(ServiceErrorDto error)
		{
			Error = error;
		}

		public static ServiceResult Success() => new ServiceResult(null);

		public static ServiceResult<T> Success<T>(T value) => new ServiceResult<T>(value, null);

		/// <summary>
		/// A failure, which converts to a failed <see cref="ServiceResult{T}"/> of any type.
		/// </summary>
		public static ServiceResultFailure Failure(ServiceErrorDto error) => new ServiceResultFailure(error ?? throw new ArgumentNullException(nameof(error)));

		public bool IsSuccess => Error == null;

		public bool IsFailure => Error != null;

		/// <summary>
		/// The error of a failure, null on success.
		/// </summary>
		public ServiceErrorDto Error { get; }

		/// <summary>
		/// The failure as a result that converts to any result type (throws on success).
		/// </summary>
		public ServiceResultFailure AsFailure()
		{
			if (IsSuccess)
				throw new InvalidOperationException("The result is a success.");
			return this as ServiceResultFailure ?? new ServiceResultFailure(Error);
		}
	}

	/// <summary>
	/// A failed result, convertible to a failed result of any value type.
	/// </summary>
	public sealed class ServiceResultFailure : ServiceResult
	{
		internal ServiceResultFailure(ServiceErrorDto error)
			: base(error)
		{
		}
	}

	/// <summary>
	/// A value, or a failure with its error.
	/// </summary>
	[JsonConverter(typeof(ServiceResultJsonConverter))]
	public sealed class ServiceResult<T> : ServiceResult
	{
		internal ServiceResult(T value, ServiceErrorDto error)
			: base(error)
		{
			m_value = value;
		}

		public static implicit operator ServiceResult<T>(ServiceResultFailure failure) => new ServiceResult<T>(default(T), failure.Error);

		/// <summary>
		/// The value of a success; throws the error of a failure.
		/// </summary>
		public T Value
		{
			get
			{
				if (IsFailure)
					throw new InvalidOperationException("The result is a failure: " + (Error.Message ?? Error.Code));
				return m_value;
			}
		}

		/// <summary>
		/// The value of a success, the default value for a failure.
		/// </summary>
		public T GetValueOrDefault() => IsSuccess ? m_value : default(T);

		/// <summary>
		/// The value mapped on success, the same error on failure.
		/// </summary>
		public ServiceResult<TOut> Map<TOut>(Func<T, TOut> map) => IsSuccess ? ServiceResult.Success(map(m_value)) : new ServiceResult<TOut>(default(TOut), Error);

		/// <summary>
		/// The result that the value maps to on success, the same error on failure.
		/// </summary>
		public ServiceResult<TOut> Map<TOut>(Func<T, ServiceResult<TOut>> map) => IsSuccess ? map(m_value) ?? ServiceResult.Success(default(TOut)) : new ServiceResult<TOut>(default(TOut), Error);

		readonly T m_value;
	}

	/// <summary>
	/// Reads and writes results as {"value": …} or {"error": …}.
	/// </summary>
	internal sealed class ServiceResultJsonConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType) => typeof(ServiceResult).IsAssignableFrom(objectType);

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			var result = (ServiceResult) value;
			writer.WriteStartObject();
			if (result.IsFailure)
			{
				writer.WritePropertyName("error");
				serializer.Serialize(writer, result.Error);
			}
			else
			{
				Type valueType = GetValueType(value.GetType());
				if (valueType != null)
				{
					writer.WritePropertyName("value");
					serializer.Serialize(writer, value.GetType().GetProperty("Value").GetValue(value), valueType);
				}
			}
			writer.WriteEndObject();
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
				return null;
			var json = JObject.Load(reader);
			var error = GetProperty(json, "error")?.ToObject<ServiceErrorDto>(serializer);
			Type valueType = GetValueType(objectType);
			if (valueType == null)
				return error == null ? ServiceResult.Success() : ServiceResult.Failure(error);
			object resultValue = error == null ? GetProperty(json, "value")?.ToObject(valueType, serializer) : null;
			return Activator.CreateInstance(typeof(ServiceResult<>).MakeGenericType(valueType), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new[] { resultValue, error }, null);
		}

		static JToken GetProperty(JObject json, string name)
		{
			var token = json.GetValue(name, StringComparison.OrdinalIgnoreCase);
			return token == null || token.Type == JTokenType.Null ? null : token;
		}

		static Type GetValueType(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(ServiceResult<>) ? type.GetGenericArguments()[0] : null;
	}
}
