/*
 * Fetches guided learning templates from an HTTP service, either as a paged full list or one
 * template at a time, and turns failures into null results. GetTemplates and GetTemplatesForTokens
 * each build a fresh TemplateProvider, a state machine that requests pages of up to 100 templates,
 * sends the caller's etag so the service can answer not modified, and follows each page's next
 * token until none remains. If the etag changes between pages, the provider discards what it has
 * and starts over, with a growing delay and a cap of 20 starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.GuidedLearningApi.v1;
using Torbevex.GuidedLearningApi.v1.Http;
using Facility.Core;
using Facility.Core.Http;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.GuidedLearning
{
	public sealed class GuidedLearningTemplateClient
	{
		public GuidedLearningTemplateClient(HttpClientServiceSettings settings)
		{
			// Every request from this client, and from each provider it creates, goes through this
			// one service instance.
			m_service = new HttpClientGuidedLearningApi(settings);
		}

		/// <summary>
		/// Returns templates with the new etag, or null on cancellation or failure; a not-modified
		/// answer gives an empty template list with the etag.
		/// </summary>
		public async Task<GuidedLearningGetTemplatesResult> GetTemplates(string etag, IWorkState state)
		{
			var provider = new TemplateProvider(etag, m_service, state);
			return await provider.GetTemplates(state.CancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Asks only for the given tokens, sent as one comma-joined string; copying them to a list
		/// once makes every page request use the same set.
		/// </summary>
		public async Task<GuidedLearningGetTemplatesResult> GetTemplatesForTokens(IEnumerable<string> tokens,
			string etag, IWorkState state)
		{
			var provider = new TemplateProvider(etag, m_service, state, tokens.ToList());
			return await provider.GetTemplates(state.CancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Returns null when the response is not a success or the call fails with cancellation, a
		/// web error or disposal; other exceptions propagate.
		/// </summary>
		public async Task<GuidedLearningTemplateDto> GetTemplate(string token, string version, IWorkState state)
		{
			if (token == null)
				throw new ArgumentNullException(nameof(token));

			var request = new GetTemplateRequestDto {Token = token, Version = version};

			GuidedLearningTemplateDto template = null;
			try
			{
				var response = await m_service.GetTemplateAsync(request, state.CancellationToken)
					.ConfigureAwait(false);

				if (response.IsSuccess)
					template = response.Value.Template;
			}
			catch (Exception exception) when (exception is TaskCanceledException
				|| exception is OperationCanceledException
				|| exception is WebException
				|| exception is ObjectDisposedException)
			{
				template = null;
			}

			return template;
		}

		/// <summary>
		/// Single-use: its state only moves forward to Done or Error, so calling GetTemplates again
		/// makes no further requests.
		/// </summary>
		internal sealed class TemplateProvider
		{
			public TemplateProvider(string etag, IGuidedLearningApi service, IWorkState workState,
				IReadOnlyList<string> tokens = null)
			{
				m_etag = etag;
				m_service = service;
				m_workState = workState;
				m_tokens = tokens;
				m_templates = new List<GuidedLearningTemplateDto>();
				m_providerState = TemplateProviderState.GetInitialResult;
			}

			/// <summary>
			/// Error always leaves the list empty, which the check asserts, and both cancellation
			/// and Error give null, so callers never get a partial list.
			/// </summary>
			public async Task<GuidedLearningGetTemplatesResult> GetTemplates(CancellationToken cancellationToken)
			{
				while (ShouldContinue())
					await Continue(cancellationToken).ConfigureAwait(false);

				Verify.IsTrue(m_providerState == TemplateProviderState.Done
					|| (m_providerState == TemplateProviderState.Error && m_templates.Count == 0));

				return m_workState.Canceled || m_providerState == TemplateProviderState.Error
					? null
					: new GuidedLearningGetTemplatesResult(m_templates.AsReadOnly(), m_etag);
			}

			private bool ShouldContinue()
			{
				return m_providerState == TemplateProviderState.GetInitialResult
					|| m_providerState == TemplateProviderState.GetNextResult;
			}

			private async Task Continue(CancellationToken cancellationToken)
			{
				switch (m_providerState)
				{
				case TemplateProviderState.GetInitialResult:
					// The delay is the cube of the starts so far: 0 s for the first, then 1 s, 8
					// s, 27 s, up to 6859 s before the twentieth; a twenty-first start becomes an
					// error.
					if (m_getInitialResultCount != 20 && !cancellationToken.IsCancellationRequested)
					{
						// Without ConfigureAwait(false), unlike the other awaits. Cancellation
						// during the delay ends the fetch with a null result.
						try
						{
							await Task.Delay(
								TimeSpan.FromSeconds(Math.Pow(m_getInitialResultCount, 3)), cancellationToken);
						}
						catch (TaskCanceledException)
						{
							// Task.Delay raises TaskCanceledException when the token fires;
							// passing null skips the warning.
							LogErrorAndUpdateProviderState(null);
							break;
						}
						await GetInitialResultAndUpdateProviderState()
							.ConfigureAwait(false);
						// Counted after the fetch, so a restart triggered by this pass waits the
						// cube of the new count.
						m_getInitialResultCount++;
					}
					else
					{
						// Reached when all 20 starts are used up or cancellation was requested
						// before waiting.
						LogErrorAndUpdateProviderState(cancellationToken.IsCancellationRequested
							? null : "Exceeded maxGetInitialResultCount.");
					}
					// When canceled, the state becomes Error without logging, which ends the loop.
					break;
				case TemplateProviderState.GetNextResult:
					await GetNextResultAndUpdateProviderState().ConfigureAwait(false);
					break;
				default:
					// GetTemplates calls Continue only in the two fetching states, through
					// ShouldContinue.
					throw new InvalidOperationException("Unsupported provider state: " + m_providerState);
				}
			}

			private async Task GetInitialResultAndUpdateProviderState()
			{
				var result = await DoGetInitialResult().ConfigureAwait(false);
				if (result?.IsSuccess == true)
				{
					var response = result.Value;
					// The service's etag is stored even when nothing changed, so the result
					// carries the current value.
					m_etag = response.ETag;
					if (response.NotModified.GetValueOrDefault())
					{
						// Each start begins with an empty list, so a not-modified answer yields a
						// result with no templates.
						Verify.IsTrue(m_templates.Count == 0);
						m_providerState = TemplateProviderState.Done;
					}
					else
					{
						AddTemplatesAndUpdateProviderState(response);
					}
				}
				else
				{
					// A null result means GetResult caught an exception, so nothing is logged.
					LogErrorAndUpdateProviderState(result?.Error.Message);
				}
			}

			private async Task<ServiceResult<GetTemplatesResponseDto>> DoGetInitialResult()
			{
				// A first request has no pending next token; IfNoneMatch carries the current etag,
				// which is null after a restart.
				Verify.IsTrue(m_providerState == TemplateProviderState.GetInitialResult);
				Verify.IsNull(m_next);

				var request = new GetTemplatesRequestDto
				{
					IfNoneMatch = m_etag,
					Limit = c_maxTemplatesPerRequest,
					Tokens = m_tokens != null ? String.Join(",", m_tokens) : null
				};
				return await GetResult(request).ConfigureAwait(false);
			}

			private async Task GetNextResultAndUpdateProviderState()
			{
				var result = await DoGetNextResult().ConfigureAwait(false);
				if (result?.IsSuccess == true)
				{
					var response = result.Value;
					// Every page must carry the first page's etag; a different one means the set
					// changed while paging, so the partial list is dropped and fetching restarts
					// with no etag.
					if (response.ETag == m_etag)
					{
						AddTemplatesAndUpdateProviderState(response);
					}
					else
					{
						m_etag = null;
						m_templates.Clear();
						m_next = null;
						m_providerState = TemplateProviderState.GetInitialResult;
					}
				}
				else
				{
					LogErrorAndUpdateProviderState(result?.Error.Message);
				}
			}

			private async Task<ServiceResult<GetTemplatesResponseDto>> DoGetNextResult()
			{
				Verify.IsTrue(m_providerState == TemplateProviderState.GetNextResult);
				Verify.IsNotNull(m_next);

				// Continues from the last page's next token; no etag is sent, since the caller
				// checks each page's own.
				var request = new GetTemplatesRequestDto()
				{
					Next = m_next,
					Limit = c_maxTemplatesPerRequest,
					Tokens = m_tokens != null ? String.Join(",", m_tokens) : null
				};
				return await GetResult(request).ConfigureAwait(false);
			}

			/// <summary>
			/// The only place Error is set; clearing the list keeps the invariant GetTemplates
			/// asserts.
			/// </summary>
			private void LogErrorAndUpdateProviderState(string message)
			{
				if (message != null)
					Log.Warn(message);
				m_templates.Clear();
				m_providerState = TemplateProviderState.Error;
			}

			private void AddTemplatesAndUpdateProviderState(GetTemplatesResponseDto response)
			{
				m_templates.AddRange(response.Templates);
				m_next = response.Next;
				// A null next token marks the last page; with Limit 100, 250 templates would take
				// pages of 100, 100 and 50.
				m_providerState = m_next != null
					? TemplateProviderState.GetNextResult
					: TemplateProviderState.Done;
			}

			/// <summary>
			/// Cancellation, web and disposal exceptions become null, which callers treat as a
			/// failure without logging; other exceptions propagate out of GetTemplates.
			/// </summary>
			private async Task<ServiceResult<GetTemplatesResponseDto>> GetResult(GetTemplatesRequestDto request)
			{
				try
				{
					return await m_service.GetTemplatesAsync(request, m_workState.CancellationToken)
						.ConfigureAwait(false);
				}
				catch (Exception exception) when (exception is TaskCanceledException
					|| exception is OperationCanceledException
					|| exception is WebException
					|| exception is ObjectDisposedException)
				{
					return null;
				}
			}

			private enum TemplateProviderState
			{
				None,
				GetInitialResult,
				GetNextResult,
				Done,
				Error,
			}

			/// <summary>
			/// Page size sent as Limit on every templates request.
			/// </summary>
			private const int c_maxTemplatesPerRequest = 100;
			private readonly List<GuidedLearningTemplateDto> m_templates;
			private readonly IWorkState m_workState;
			private readonly IReadOnlyList<string> m_tokens;
			private readonly IGuidedLearningApi m_service;
			private string m_etag;
			private string m_next;
			private TemplateProviderState m_providerState;
			/// <summary>
			/// Starts at zero and counts the initial fetches made, capped at 20 in Continue.
			/// </summary>
			private int m_getInitialResultCount;
		}

		private static readonly Logger Log = LogManager.GetLogger("GuidedLearningTemplateClient");
		private readonly IGuidedLearningApi m_service;
	}
}
