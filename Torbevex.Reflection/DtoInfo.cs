using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Torbevex.Reflection
{
	/// <summary>
	/// Information about a data transfer object: its public read-write instance properties, in declaration order.
	/// </summary>
	public sealed class DtoInfo
	{
		/// <summary>
		/// Gets the information about the specified DTO type.
		/// </summary>
		public static DtoInfo GetInfo<T>() => Cache<T>.Info;

		/// <summary>
		/// Gets the information about the specified DTO type.
		/// </summary>
		public static DtoInfo GetInfo(Type type) => new DtoInfo(type);

		/// <summary>
		/// The DTO type.
		/// </summary>
		public Type Type { get; }

		/// <summary>
		/// The properties of the DTO.
		/// </summary>
		public IReadOnlyList<DtoPropertyInfo> Properties { get; }

		private DtoInfo(Type type)
		{
			Type = type;
			Properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.Where(x => x.CanRead && x.CanWrite && x.GetIndexParameters().Length == 0)
				.OrderBy(x => x.MetadataToken)
				.Select(x => new DtoPropertyInfo(x))
				.ToList()
				.AsReadOnly();
		}

		private static class Cache<T>
		{
			public static readonly DtoInfo Info = new DtoInfo(typeof(T));
		}
	}

	/// <summary>
	/// A property of a DTO.
	/// </summary>
	public sealed class DtoPropertyInfo
	{
		internal DtoPropertyInfo(PropertyInfo propertyInfo)
		{
			PropertyInfo = propertyInfo;
		}

		/// <summary>
		/// The property name.
		/// </summary>
		public string Name => PropertyInfo.Name;

		/// <summary>
		/// The property type.
		/// </summary>
		public Type ValueType => PropertyInfo.PropertyType;

		/// <summary>
		/// The reflected property.
		/// </summary>
		public PropertyInfo PropertyInfo { get; }

		/// <summary>
		/// Gets the value of the property from the DTO.
		/// </summary>
		public object GetValue(object dto) => PropertyInfo.GetValue(dto);

		/// <summary>
		/// Sets the value of the property on the DTO.
		/// </summary>
		public void SetValue(object dto, object value) => PropertyInfo.SetValue(dto, value);
	}
}
