using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.RichText.Filters;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml;

namespace Sytato.DigitalLibrary.ViewModels.PasteTarget
{
	public static class CopyUtility
	{
		public static void CopyToClipboard(
			this IEnumerable<RichTextElement> seq,
			AsyncWorkGroup workGroup,
			CopyRichTextSettings settings,
			Action fnPaste
			)
		{
			if (settings == null)
				throw new ArgumentNullException("settings");

			if (fnPaste == null)
				throw new ArgumentNullException("fnPaste");

			DispatcherAsyncWorker.Start(
				workGroup,
				CopyToClipboardWork(seq, settings, fnPaste));
		}

		public static void CopyToClipboard(
			this IEnumerable<RichTextElement> seq,
			AsyncWorkGroup workGroup,
			CopyRichTextSettings settings)
		{
			if (settings == null)
				throw new ArgumentNullException("settings");

			seq.CopyToClipboard(workGroup, settings, () => { });
		}

		private static IEnumerable<AsyncAction> CopyToClipboardWork(
			IEnumerable<RichTextElement> seqRichText,
			CopyRichTextSettings settings,
			Action fnPaste
			)
		{
			// Clear the existing clipboard contents first.
			if (!ClipboardUtility.TryClear() || !seqRichText.Any())
				yield break;

			// The conversions run on the thread pool to keep the UI responsive; the clipboard
			// itself is set only after switching back.
			yield return AsyncActions.SwitchToThreadPool;

			var clip = new DataObject();

			// Save some time by not re-writing the standard data formats if we don't
			// have to.

			if (settings.RtfSettings != null)
			{
				string rtf = RichTextToRtf.Convert(
					seqRichText,
					AsyncWorkItem.Current,
					settings.RtfSettings);

				clip.SetText(rtf, TextDataFormat.Rtf);
			}

			if (settings.Html)
			{
				string html = RichTextToHtml.Convert(
					seqRichText,
					AsyncWorkItem.Current,
					settings.HtmlSettings ?? RichTextToHtmlSettings.Default);

				ClipboardUtility.SetHtmlFragment(clip, html);
			}

			if (settings.PlainText)
			{
				string strPlainText = RichTextToPlainText.Convert(seqRichText);
				clip.SetText(strPlainText);
			}

			if (settings.ProclaimRichText)
			{
				clip.SetData(
					"Lorvinix.Proclaim.RichText",
					RichTextSerializer.Default.WriteRichTextToXml(
					seqRichText));
			}

			if (settings.Xaml)
			{
				// This is a length-1 dummy span.  This is currently a hack to get the
				// reader to work.  We're giving it a fake starting container.  This is
				// because the clipboard does not include open-open or close-close
				// concatenation--i.e., if the reader sees an end container, it needs to
				// know whether it's a section or span end container.  It can only
				// figure this out by looking at the container being ended, which has the
				// side-effect of removing the container and replacing it with the
				// dummy.  If we don't do this, the first section of the rich text would
				// be replaced with a new dummy.
				RichTextElement dummyContainer;
				// The dummy must match the kind of the first element: a section before block
				// content and a span before inline content. First() cannot throw here because the
				// empty case returned earlier.
				if (!seqRichText.First().IsInline)
					dummyContainer = new RichTextSection();
				else
					dummyContainer = new RichTextSpan();

				// The trailing end element closes the dummy container added at the front, so the
				// fragment stays balanced.
				var fragment = seqRichText
					.Prepend(dummyContainer)
					.Append(new RichTextEndElement());

				// Adjacent identical spans can arise if the user copies a run to the
				// beginning or end of a nonidentical run (this is because we don't
				// have dummy markers at either side of the original rich text
				// sequence).  This filter matters not for correctness, but for
				// cleanliness.  Also, text clipboard contents with multiple spans
				// of the same formatting is just a bit ugly...
				var filterMergeDataIfRichTextSkipped =
					new RichTextMergeRichTextDataFilter();
				var filterMergeRuns =
					new RichTextMergeRunsFilter();

				var settingsRichTextToXaml = new RichTextToXamlSettings()
				{
					EmitXmlnsDeclaration = true,
					ValidateRichText = true,
					RichTextToXamlDataConverter = RichTextDataUtility
						.CreateRichTextToXamlDataSpan
				};

				var sb = new StringBuilder();

				using (var xw = XmlWriter.Create(sb))
				{
					// Data merging runs before run merging, so runs made adjacent by merged data
					// can then be joined.
					RichTextToXaml.Convert(
						filterMergeRuns.Execute(
						filterMergeDataIfRichTextSkipped.Execute(fragment)),
						xw,
						AsyncWorkItem.Current,
						settingsRichTextToXaml);
				}

				clip.SetText(sb.ToString(), TextDataFormat.Xaml);
			}

			yield return AsyncActions.SwitchToSyncContext;

			// fnPaste runs only when the clipboard accepts the data; passing true keeps the data
			// after the application exits.
			if (ClipboardUtility.TrySetDataObject(clip, true))
			{
				fnPaste();
			}
		}
	}
}
