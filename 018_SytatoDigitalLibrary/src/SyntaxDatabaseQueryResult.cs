/*
 * Wraps a native Emdros query result together with a pooled database handle and exposes its hits.
 * The hit count is read once in the constructor. When that count is zero, the database handle goes
 * back to the pool at once, which is why each method that needs the handle first checks HitCount.
 * Labels and hit objects are built lazily and cached. ConvertResults turns the native preview XML
 * for one hit into rich text, plus the word numbers found inside hit and focus markup. Dispose
 * releases the result, returns the database handle and ends the keep-alive scope.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;

using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary
{
	public sealed class SyntaxDatabaseQueryResult : IDisposable
	{
		public int HitCount
		{
			get
			{
				return m_nHitCount;
			}
		}

		/// <summary>
		/// Caches its result on the first call. Cancellation from state is passed to the native
		/// call and checked again afterwards. A canceled load caches an empty collection, so later
		/// calls do not retry.
		/// </summary>
		public void LoadHitLabels(IWorkState state)
		{
			VerifyNotDisposed();

			if (m_collLabels == null)
			{
				if (HitCount > 0)
				{
					IntPtr pnArray;
					int cFetched;
					NativeMethods.EmdrosDatabase_GetHitLabels(m_emdb, m_result, string.Empty, h_this => state.Canceled, IntPtr.Zero, out cFetched, out pnArray);
					var lstrLabels = MarshalUtility.ExtractNativeStringArray(cFetched, ref pnArray);
					m_collLabels = (!state.Canceled) ? lstrLabels.AsReadOnly() : ListUtility.CreateReadOnlyCollection<string>();
				}
				else
				{
					m_collLabels = ListUtility.CreateReadOnlyCollection<string>();
				}
			}
		}

		public ReadOnlyCollection<string> HitLabels
		{
			get
			{
				LoadHitLabels(WorkState.None);

				return m_collLabels;
			}
		}

		/// <summary>
		/// Creates one SyntaxDatabaseHit per index from 0 to HitCount - 1, each holding this result
		/// and its index. No disposal check is made here.
		/// </summary>
		public ReadOnlyCollection<SyntaxDatabaseHit> Hits
		{
			get
			{
				if (m_hits == null)
				{
					var list = new List<SyntaxDatabaseHit>(HitCount);

					for (var i = 0; i < HitCount; i++)
						list.Add(new SyntaxDatabaseHit(this, i));

					m_hits = list.AsReadOnly();
				}

				return m_hits;
			}
		}

		public string GetResults(string strOptions)
		{
			VerifyNotDisposed();

			var str = string.Empty;

			// With no hits the database handle has already been returned, so the native call is
			// skipped and an empty string is returned.
			if (HitCount > 0)
				NativeMethods.EmdrosDatabase_ConvertResults(m_emdb, m_result, strOptions, out str);

			return str;
		}

		internal void ConvertResults(int nIndex, out ReadOnlyCollection<RichTextElement> collRichText, out ReadOnlyCollection<WordNumberReference> collHitWordNumbers, out ReadOnlyCollection<WordNumberReference> collFocusWordNumbers)
		{
			// The index is checked before disposal, so an index at or past HitCount throws
			// ArgumentOutOfRangeException even on a disposed result.
			if (nIndex >= HitCount)
				throw new ArgumentOutOfRangeException("nIndex");

			VerifyNotDisposed();

			// Asks the native side for a single hit; for nIndex 2 the options read
			// preview|start=2|count=1|attributes=language word_number.
			var strOptions = StringUtility.FormatInvariant("preview|start={0}|count=1|attributes=language word_number", nIndex);

			// The last mark seen on any item stays in effect and picks the color of the next focus
			// span.
			var strMark = null as string;
			var strSeparator = m_db.Settings.PreviewTextSeparator;
			var fHit = false;
			var fFocus = false;
			var listRichText = new List<RichTextElement>();
			// The starting language is the first space-separated token of PreviewTextLangs, so "en
			// de" gives "en". Item elements can change it later.
			var lang = new LanguageName(m_db.Settings.PreviewTextLangs.Split(' ').First());
			var listHitWordNumbers = new List<WordNumberReference>();
			var listFocusWordNumbers = new List<WordNumberReference>();

			var dt = CommonDataTypes.WordNumber;

			string strXml;
			if (NativeMethods.EmdrosDatabase_ConvertResults(m_emdb, m_result, strOptions, out strXml) && strXml != null && strXml.Length > 0)
			{
				using (var stringReader = new StringReader(strXml))
				{
					using (var reader = XmlReader.Create(stringReader))
					{
						while (reader.Read())
						{
							switch (reader.NodeType)
							{
								case XmlNodeType.Element:
									switch (reader.LocalName)
									{
										case "hit":
											fHit = true;
											listRichText.Add(new RichTextSpan { BackgroundColor = s_colorHitBackground, Language = lang });
											break;

										case "focus":
											fFocus = true;
											listRichText.Add(new RichTextSpan { FontColor = GetFocusColor(strMark), Language = lang });
											break;

										case "item":
											{
												// Attributes are walked in place. MoveToElement at
												// the end puts the reader back on the element so
												// that Read continues from there.
												if (reader.MoveToFirstAttribute())
												{
													do
													{
														switch (reader.LocalName)
														{
															case "lang":
																lang = new LanguageName(reader.Value.Split(' ').First());
																break;

															case "mark":
																strMark = reader.Value;
																break;

															case "word_number":
																{
																	var strKey = reader.Value;

																	// Keys are given the wn. prefix when it is missing,
																	// so 123 becomes wn.123 before loading.
																	if (!strKey.StartsWith("wn.", StringComparison.Ordinal))
																		strKey = "wn." + strKey;

																	var wn = dt.TryLoadReference(strKey) as WordNumberReference;

																	if (wn != null)
																	{
																		// A word inside both a focus and a hit goes only to
																		// the focus list; a word outside both is dropped.
																		if (fFocus)
																			listFocusWordNumbers.Add(wn);
																		else if (fHit)
																			listHitWordNumbers.Add(wn);
																	}
																}
																break;
														}
													}
													while (reader.MoveToNextAttribute());

													reader.MoveToElement();
												}
											}
											break;

										case "raster-start":
											{
												DataTypeReference dtr = null;

												try
												{
													// A label that fails to parse throws
													// FormatException, which is swallowed, so that
													// milestone is skipped.
													dtr = DataTypeManager.Instance.LoadReference(reader.GetAttribute("label"));
												}
												catch (FormatException)
												{
												}

												if (dtr != null)
													listRichText.Add(new DataTypes.RichText.RichTextReferenceMilestoneStart { Name = dtr.DataType.Name, References = new ReadOnlyCollection<DataTypeReference>(new[] { dtr }) });
											}
											break;

										case "sep":
											if (!string.IsNullOrEmpty(strSeparator))
												listRichText.Add(new RichTextRun { Text = strSeparator, Language = lang });

											break;

										case "gap":
											listRichText.Add(new RichTextRun { Text = " ... ", Language = lang });

											break;
									}
									break;

								case XmlNodeType.EndElement:
									switch (reader.LocalName)
									{
										case "hit":
											fHit = false;
											listRichText.Add(new RichTextEndElement());
											break;

										case "focus":
											fFocus = false;
											listRichText.Add(new RichTextEndElement());
											break;
									}
									break;

								case XmlNodeType.Text:
									listRichText.Add(new RichTextRun { Text = reader.Value, Language = lang });
									break;
							}
						}
					}
				}

				// Every hit and focus start must have been closed by its end element.
				Verify.IsFalse(fHit);
				Verify.IsFalse(fFocus);
			}

			collRichText = listRichText.AsReadOnly();
			collFocusWordNumbers = listFocusWordNumbers.AsReadOnly();
			collHitWordNumbers = listHitWordNumbers.AsReadOnly();
		}

		/// <summary>
		/// The result handle is released first, then the database handle goes back to the pool, and
		/// the keep-alive scope ends last.
		/// </summary>
		public void Dispose()
		{
			DisposableUtility.Dispose(ref m_result);

			DisposeDb();

			m_keepAlive.Dispose();
		}

		internal SyntaxDatabaseQueryResult(SyntaxDatabase db, SafeEmdrosDatabaseHandle emdb, SafeEmdrosDatabaseQueryResultHandle result, KeepAliveScope keepAlive)
		{
			m_db = db;
			m_emdb = emdb;
			m_result = result;
			m_keepAlive = keepAlive;

			Verify.IsNotNull(result);

			m_nHitCount = NativeMethods.EmdrosDatabase_GetHitCount(m_emdb, m_result);

			// With no hits, nothing later needs the database handle, so it is returned to the pool
			// right away.
			if (m_nHitCount == 0)
				DisposeDb();
		}

		/// <summary>
		/// Nulling the field after returning the handle means that calls from both the constructor
		/// and Dispose hand it back only once.
		/// </summary>
		private void DisposeDb()
		{
			if (m_emdb != null)
			{
				m_db.HandlePool.ReturnObject(m_emdb);
				m_emdb = null;
			}
		}

		private void VerifyNotDisposed()
		{
			// A null result handle is what marks this object as disposed.
			if (m_result == null)
				throw new ObjectDisposedException(GetType().Name);
		}

		private readonly SyntaxDatabase m_db;

		private SafeEmdrosDatabaseHandle m_emdb;

		private SafeEmdrosDatabaseQueryResultHandle m_result;

		private KeepAliveScope m_keepAlive;

		private ReadOnlyCollection<string> m_collLabels;

		private readonly int m_nHitCount;

		private ReadOnlyCollection<SyntaxDatabaseHit> m_hits;

		internal SafeEmdrosDatabaseQueryResultHandle SafeHandle
		{
			get
			{
				return m_result;
			}
		}

		/// <summary>
		/// A null or empty mark gets red. Otherwise the mark's hash picks one of seven colors, so
		/// the same mark gets the same color within a process. The remainder lies between -6 and 6,
		/// so Math.Abs cannot overflow.
		/// </summary>
		private static Color32 GetFocusColor(string strMark)
		{
			if (string.IsNullOrEmpty(strMark))
				return s_colorRed;
			else
				return s_colorsMarks[Math.Abs(strMark.GetHashCode() % s_colorsMarks.Length)];
		}

		private static readonly Color32 s_colorHitBackground = Color32.FromArgb(255, 227, 231, 235);

		private static readonly Color32 s_colorRed = Color32.FromArgb(255, 255, 0, 0);

		private static readonly Color32[] s_colorsMarks = new[]
			{
				Color32.FromArgb(255, 56, 147, 106),
				Color32.FromArgb(255, 208, 87, 5),
				Color32.FromArgb(255, 67, 96, 151),
				Color32.FromArgb(255, 185, 38, 129),
				Color32.FromArgb(255, 136, 182, 35),
				Color32.FromArgb(255, 215, 180, 0),
				Color32.FromArgb(255, 175, 123, 48)
			};
	}
}
