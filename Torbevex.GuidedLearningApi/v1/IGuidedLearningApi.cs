using System.Threading;
using System.Threading.Tasks;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// The guided learning API: the course templates.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public interface IGuidedLearningApi
	{
		/// <summary>
		/// Gets a page of the templates.
		/// </summary>
		Task<ServiceResult<GetTemplatesResponseDto>> GetTemplatesAsync(GetTemplatesRequestDto request, CancellationToken cancellationToken);

		/// <summary>
		/// Gets one version of a template.
		/// </summary>
		Task<ServiceResult<GetTemplateResponseDto>> GetTemplateAsync(GetTemplateRequestDto request, CancellationToken cancellationToken);
	}
}
