// The guided learning sync API's requests and responses (Torbevex.GuidedLearningApi.Sync.v1).
using System.Collections.Generic;
using Facility.Core;
using Torbevex.GuidedLearningApi.Sync.v1.Contract;

#pragma warning disable 1591

namespace Torbevex.GuidedLearningApi.Sync.v1
{
	/// <summary>
	/// Request for the sync server's id.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetSyncServerInfoRequestDto : ServiceDto<GetSyncServerInfoRequestDto>
	{
		public string ClientId { get; set; }

		public override bool IsEquivalentTo(GetSyncServerInfoRequestDto other)
		{
			return other != null
				&& ClientId == other.ClientId;
		}
	}

	/// <summary>
	/// The sync server's id.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetSyncServerInfoResponseDto : ServiceDto<GetSyncServerInfoResponseDto>
	{
		public string ServerId { get; set; }

		public override bool IsEquivalentTo(GetSyncServerInfoResponseDto other)
		{
			return other != null
				&& ServerId == other.ServerId;
		}
	}

	/// <summary>
	/// Request to create plans on the server, which gives each its document id.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class CreatePlansRequestDto : ServiceDto<CreatePlansRequestDto>
	{
		public string ServerId { get; set; }
		public string ClientId { get; set; }
		public IReadOnlyList<CreatePlanDto> Plans { get; set; }

		public override bool IsEquivalentTo(CreatePlansRequestDto other)
		{
			return other != null
				&& ServerId == other.ServerId
				&& ClientId == other.ClientId
				&& ServiceDataUtility.AreEquivalentFieldValues(Plans, other.Plans);
		}
	}

	/// <summary>
	/// The created plans, in the order of the request.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class CreatePlansResponseDto : ServiceDto<CreatePlansResponseDto>
	{
		public IReadOnlyList<CreatedPlanDto> Plans { get; set; }

		public override bool IsEquivalentTo(CreatePlansResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Plans, other.Plans);
		}
	}

	/// <summary>
	/// Request to store items on the server.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class SyncUpRequestDto : ServiceDto<SyncUpRequestDto>
	{
		public string ServerId { get; set; }
		public string ClientId { get; set; }
		public IReadOnlyList<GuidedLearningSyncItemDto> Items { get; set; }

		public override bool IsEquivalentTo(SyncUpRequestDto other)
		{
			return other != null
				&& ServerId == other.ServerId
				&& ClientId == other.ClientId
				&& ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items);
		}
	}

	/// <summary>
	/// The result of each item, in the order of the request: the stored item (with its new version), or an error ("Conflict" when the item's version is not the server's).
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class SyncUpResponseDto : ServiceDto<SyncUpResponseDto>
	{
		public IReadOnlyList<ServiceResult<GuidedLearningSyncItemDto>> Results { get; set; }

		public override bool IsEquivalentTo(SyncUpResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Results, other.Results);
		}
	}

	/// <summary>
	/// Request for the items changed since a milestone (all items if null).
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class SyncDownRequestDto : ServiceDto<SyncDownRequestDto>
	{
		public string ServerId { get; set; }
		public string ClientId { get; set; }
		public string Milestone { get; set; }

		public override bool IsEquivalentTo(SyncDownRequestDto other)
		{
			return other != null
				&& ServerId == other.ServerId
				&& ClientId == other.ClientId
				&& Milestone == other.Milestone;
		}
	}

	/// <summary>
	/// The changed items, the milestone to ask from next, and whether more items remain.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class SyncDownResponseDto : ServiceDto<SyncDownResponseDto>
	{
		public IReadOnlyList<GuidedLearningSyncItemDto> Items { get; set; }
		public string Next { get; set; }
		public bool? More { get; set; }

		public override bool IsEquivalentTo(SyncDownResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items)
				&& Next == other.Next
				&& More == other.More;
		}
	}

	/// <summary>
	/// Request for items by id.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetSyncItemsRequestDto : ServiceDto<GetSyncItemsRequestDto>
	{
		public string ServerId { get; set; }
		public string ClientId { get; set; }
		public IReadOnlyList<string> Ids { get; set; }

		public override bool IsEquivalentTo(GetSyncItemsRequestDto other)
		{
			return other != null
				&& ServerId == other.ServerId
				&& ClientId == other.ClientId
				&& ServiceDataUtility.AreEquivalentFieldValues(Ids, other.Ids);
		}
	}

	/// <summary>
	/// The items the server has.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetSyncItemsResponseDto : ServiceDto<GetSyncItemsResponseDto>
	{
		public IReadOnlyList<GuidedLearningSyncItemDto> Items { get; set; }

		public override bool IsEquivalentTo(GetSyncItemsResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items);
		}
	}
}
