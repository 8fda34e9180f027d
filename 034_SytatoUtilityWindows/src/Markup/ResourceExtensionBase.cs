using System;
using System.ComponentModel;
using System.Resources;
using System.Windows.Markup;

namespace Sytato.Utility.Windows.Markup
{
	/// <summary>
	/// Base for markup extensions that look up a resource by Key in a derived class's
	/// ResourceManager.
	/// </summary>
	[MarkupExtensionReturnType(typeof(object))]
	public abstract class ResourceExtensionBase : MarkupExtension
	{
		private string m_strKey;
		private Type m_type;

		protected ResourceExtensionBase()
		{
		}

		protected ResourceExtensionBase(string strKey)
		{
			this.m_strKey = strKey;
		}

		/// <summary>
		/// Gets or sets the key of the resource to get.
		/// </summary>
		/// <value>The name of the resource.</value>
		public string Key
		{
			get { return this.m_strKey; }
			set { this.m_strKey = value; }
		}

		/// <summary>
		/// Gets or sets the type to convert the resource to.
		/// </summary>
		/// <value>The type of the result.</value>
		public Type Type
		{
			get { return this.m_type; }
			set { this.m_type = value; }
		}

		protected abstract ResourceManager ResourceManager { get; }

		/// <summary>
		/// When implemented in a derived class, returns an object that is set as the value of the target property for this markup extension.
		/// </summary>
		/// <param name="serviceProvider">Object that can provide services for the markup extension. This parameter is optional and may be null.</param>
		/// <returns>
		/// The object value to set on the property where the extension is applied.
		/// </returns>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// A missing key fails at load time rather than yielding an empty value.
			if (this.m_strKey == null)
				throw new InvalidOperationException("The key must be specified when using the ApplicationResource markup extension.");

			ResourceManager resourceManager = ResourceManager;
			if (resourceManager == null)
				throw new InvalidOperationException("The ResourceManager must not be null.");

			// The lookup uses the application's resource culture, not the thread UI culture.
			object resource = resourceManager.GetObject(this.m_strKey, Sytato.Globalization.Culture.Current.ResourceCultureInfo);
			// A key with no resource throws instead of returning null to the target property.
			if (resource == null)
				throw new InvalidOperationException(StringUtility.FormatInvariant("'{0}' is not the key of a managed resource.", m_strKey));

			// With no Type, or a resource already of that Type, the resource is returned as is.
			if (this.m_type == null || this.m_type.IsInstanceOfType(resource))
				return resource;

			// This occurs when the resource type cannot be cast to the specified type
			TypeConverter typeConverter = TypeDescriptor.GetConverter(this.m_type);

			// Otherwise the Type's TypeConverter must accept the resource's type, or ConvertFrom
			// throws.
			return typeConverter.ConvertFrom(resource);
		}
	}
}
