using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DataTypes.Bible
{
	/// <summary>Provides access to formatting facilities for <see cref="BibleDataType" />.</summary>
	public class BibleDataTypeFormatInfo : StandardDataTypeFormatInfo<BibleReference>
    {
		/// <summary>
		/// A typed copy of the data type, used to reach members specific to BibleDataType.
		/// </summary>
		private readonly BibleDataType m_dt;

		/// <summary>Initializes a new instance of the <see cref="BibleDataTypeFormatInfo" /> class.</summary>
		/// <param name="dt">The data type that owns this format info.</param>
		/// <param name="culture">The culture of the format info.</param>
		/// <param name="infoCulture">The culture-specific data type information.</param>
		public BibleDataTypeFormatInfo(
			BibleDataType dt,
			Culture culture,
			StandardDataTypeCultureInfo infoCulture)
			: base(dt, culture, infoCulture)
        {
            m_dt = dt;
        }

		/// <summary>Gets the best verse map title for the culture of this format info.</summary>
		/// <value>The verse map title.</value>
		public string VerseMapTitle
		{
			// The cast always succeeds because the constructor only accepts a BibleDataType.
			get { return ((BibleDataType)this.DataType).GetBestVerseMapTitle(this.Culture); }
		}

		/// <summary>Renders complex data type references.</summary>
		/// <param name="seqReferences">The ordered sequence of position-independent references to render.</param>
		/// <param name="style">The rendering style.</param>
		/// <param name="context">The caller-supplied rendering context; may be <see langword="null" />.</param>
		/// <returns>The string version of the formatted data type references.</returns>
		/// <exception cref="T:System.ArgumentNullException"><para><paramref name="seqReferences" /> is null.</para><para>-or-</para><para><paramref name="seqReferences" /> contains a <see langword="null" /> element.</para></exception>
		protected override RenderedReferenceCollection RenderReferencesCore(
			IEnumerable<DataTypeReference> seqReferences,
			DataTypeRenderStyle style,
			object context)
		{
			bool blnEquivalentsSupported = false;
			bool blnVerseMapTitleSupported = false;

			// Any other context, including null, is passed through unchanged.
			BibleRenderContext brContext = context as BibleRenderContext;
			
			if (brContext != null)
			{
				// does the caller support a rendering of references with equivalent verses local to the chapter?
				if (brContext.CanRenderEquivalentVerses)
				{
					// let references know they can exercise options that include equivalent verses in their renderings
					blnEquivalentsSupported = true;
				}

				// should we attempt to render equivalent verses using a verse map title?
				if (brContext.ForceRenderVerseMapTitle)
				{
					// set the flag, which will be used below to construct the new contexts
					blnVerseMapTitleSupported = true;
				}
				// can we render equivalent verses using a verse map title?
				else if (brContext.CanRenderVerseMapTitle)
				{
					// can any of the references be rendered using this option?
					BibleRenderContext brContextProbe = new BibleRenderContext(null, brContext.PreferredDataTypes) { CanRenderVerseMapTitle = true };
					ReadOnlyCollection<BibleReference> collEquivalents;
					
					// This loop enumerates seqReferences, and it is enumerated again below, so the
					// sequence must support more than one pass. A non-Bible element makes Cast
					// throw InvalidCastException here.
					foreach (BibleReference reference in seqReferences.Cast<BibleReference>())
					{
						// can we render this reference using this option?
						if (m_dt.GetRenderVerseMapTitle(reference, brContextProbe, out collEquivalents))
						{
							// if yes, we're done
							blnVerseMapTitleSupported = true;

							// bail
							break;
						}
					}
				}

 				// If neither flag is set, the wrapper is removed and the caller's inner context
 				// goes to rendering. If a flag is set, CanRenderVerseMapTitle becomes
 				// ForceRenderVerseMapTitle, so once one reference qualifies, every reference is
 				// rendered with it.
 				context =
					(blnVerseMapTitleSupported || blnEquivalentsSupported)
						? new BibleRenderContext(brContext.Context, brContext.PreferredDataTypes) { ForceRenderVerseMapTitle = blnVerseMapTitleSupported, CanRenderEquivalentVerses = blnEquivalentsSupported }
						: brContext.Context;
			}

			using (var iterator = seqReferences.GetEnumerator())
			{
				if (!iterator.MoveNext())
				{
					return RenderedReferenceCollection.Empty;
				}

				BibleReference refPrev = m_dt.CastReference(iterator.Current, "seqReferences");

				if (refPrev == null)
				{
					throw new ArgumentOutOfRangeException("seqReferences");
				}

				// Only the first reference receives the context built above.
				string strPrevRanged = RenderReferenceCore(refPrev, style, context);

				if (!iterator.MoveNext())
				{
					return new RenderedReferenceCollection(new[] { new RenderedReference(refPrev, string.Empty, strPrevRanged, string.Empty) });
				}

				var result = new List<RenderedReference>();

				result.Add(new RenderedReference(refPrev, string.Empty, strPrevRanged, string.Empty));

				string strMultiRenderDelimiter = CultureInfo.MultiRenderDelimiter;
				BibleReference refCurrent;

				do
				{
					refCurrent = m_dt.CastReference(iterator.Current, "seqReferences");

					if (refCurrent == null)
					{
						throw new ArgumentOutOfRangeException("seqReferences");
					}

					// brContext is non-null whenever blnEquivalentsSupported is true, because that
					// flag is only set inside the brContext check. Later references get the
					// previous reference as context, wrapped when equivalent verses are allowed.
					result.Add(
						new RenderedReference(
							refCurrent,
							strMultiRenderDelimiter,
							this.RenderReferenceCore(refCurrent, style, blnEquivalentsSupported ? new BibleRenderContext(refPrev, brContext.PreferredDataTypes) { CanRenderEquivalentVerses = true } : refPrev),
							string.Empty));
				
					refPrev = refCurrent;
				}
				while (iterator.MoveNext());

				return new RenderedReferenceCollection(result);
			}
		}
	}
}
