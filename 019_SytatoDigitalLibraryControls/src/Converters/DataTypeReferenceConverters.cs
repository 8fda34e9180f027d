/*
 * Exposes two WPF value converters that render a DataTypeReference as text for the current culture
 * through DataTypeUtility. ToText also takes a render style and treats None as Abbreviated;
 * ToTextDisplay always uses Abbreviated.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Media3D;
using Sytato.Utility.Windows;
using Sytato.DataTypes;

namespace Sytato.DigitalLibrary.Controls.Converters
{
	public static class DataTypeReferenceConverters
	{
		public static readonly IValueConverter ToText = TypedValueConverter.Create(
			(DataTypeReference reference, DataTypeRenderStyle style) => DataTypeUtility.RenderCurrentCulture(reference,style == DataTypeRenderStyle.None ? DataTypeRenderStyle.Abbreviated : style) );
		public static readonly IValueConverter ToTextDisplay = TypedValueConverter.Create(
			(DataTypeReference reference) => DataTypeUtility.RenderCurrentCulture(reference,DataTypeRenderStyle.Abbreviated) );
	}
}
