/*
 * Supplies a shared renderer that turns raw data type reference strings into complete display
 * text. Rendering runs synchronously. The task-returning method wraps the result in a completed
 * task and ignores the cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Sytato.DataTypes;
using Sytato.Globalization;
using Lorvinix.SermonWriterApi;
using Lorvinix.SermonWriterApi.Client;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.Sermon
{
	public static class SermonWriterApiUtility
	{
		private class SermonWriterApiDataTypeRenderer : IDataTypeRenderer
		{
			private readonly String m_fallbackLanguage;

			public SermonWriterApiDataTypeRenderer(String fallbackLanguage = null)
			{
				m_fallbackLanguage = fallbackLanguage;
			}

			public Task<String> RenderReference(String raw, String language, CancellationToken cancellationToken)
			{
				return Task.FromResult(RenderReference(raw, language));
			}

			private String RenderReference(String raw, String language)
			{
				DataTypeReference reference = DataTypeManager.Instance.LoadReference(raw);
				if(reference != null)
				{
					// The language is chosen in this order: the given language, then the fallback,
					// then the current culture. A name that LanguageName.TryCreate rejects also
					// falls through to the current culture. The shared instance has no fallback.
					DataTypeFormatInfo formatInfo = reference.DataType.GetFormatInfo(Sytato.Globalization.Culture.Create(LanguageName.TryCreate(language ?? m_fallbackLanguage) ?? Sytato.Globalization.Culture.Current.LanguageName));
					if(formatInfo != null)
						return formatInfo.RenderReference(reference, DataTypeRenderStyle.Complete);
				}
				// Returns null when the raw string loads no reference or its type gives no format
				// info.
				return null;
			}
		}

		public static IDataTypeRenderer DataTypeRenderer { get; } = new SermonWriterApiDataTypeRenderer();
	}
}
