/*
 * Pushes link and reference wrappers down onto each text run inside them, so every run carries its
 * own copy of the enclosing starts and matching ends. Such starts are held on a stack instead of
 * being emitted, and their ends are absorbed by popping. Runs containing newlines are split so
 * each newline sits outside the wrappers. Any other start or element inside a wrapper fails a
 * Verify check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes.RichText;
using Sytato.Utility;

namespace Sytato.RichText.Filters
{
	public class RichTextDistributeReferenceAndLinkFilter : RichTextFilter
	{
		public RichTextDistributeReferenceAndLinkFilter()
		{}

		protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
		{
			Stack<RichTextElement> distributableElements = new Stack<RichTextElement>();

			foreach (RichTextElement element in seqRichText)
			{
				if (element.IsEnd)
				{
					if (distributableElements.Count > 0)
					{
						distributableElements.Pop();
					}
					else
					{
						yield return element;
					}
				}
				else if (element.IsStart)
				{
					if (RichTextUtility.IsLink(element) || element is RichTextReference)
					{
						distributableElements.Push(element);
					}
					else
					{
						Verify.IsTrue(distributableElements.Count == 0);
						yield return element;
					}
				}
				else if (element is RichTextRun)
				{
					if (distributableElements.Count > 0)
					{
						RichTextRun run = (RichTextRun)element;

						string strText = run.Text;
						if (strText.Contains("\n"))
						{
							// Text "a\n\nb" under one link yields [link, a, end], "\n", "\n",
							// [link, b, end]; empty pieces get no wrappers.
							string[] astrLines = strText.Split('\n');

							bool first = true;
							foreach (string strLine in astrLines)
							{
								if (!first)
								{
									var newLine = run.Clone();
									newLine.Text = "\n";
									yield return newLine;
								}
								first = false;

								if (strLine != "")
								{
									// Reverse walks the stack bottom to top, so outermost starts
									// are reopened first.
									foreach (var dele in distributableElements.Reverse())
									{
										yield return dele.Clone();
									}

									var strip = run.Clone();
									strip.Text = strLine;
									yield return strip;

									for (int count = 0; count < distributableElements.Count; count++)
										yield return new RichTextEndElement();
								}
							}
						}
						else
						{
							foreach (var dele in distributableElements.Reverse())
							{
								yield return dele.Clone();
							}

							yield return element;

							for (int count = 0; count < distributableElements.Count; count++)
								yield return new RichTextEndElement();
						}
					}
					else
					{
						yield return element;
					}
				}
				else
				{
					Verify.IsTrue(distributableElements.Count == 0);
					yield return element;
				}
			}
		}
	}
}
