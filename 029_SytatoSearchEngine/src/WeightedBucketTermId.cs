namespace Sytato.SearchEngine;

/// <summary>Weighted bucket term id</summary>
readonly struct WeightedBucketTermId
{
	/// <summary>Creates a new instance</summary>
	public WeightedBucketTermId(BucketTermId bucketTermId, float fWeight)
	{
		BucketTermId = bucketTermId;
		Weight = fWeight;
	}

	/// <summary>
	/// Immutable pairing; the weight is stored exactly as given, with no range check.
	/// </summary>
	public BucketTermId BucketTermId { get; }
	public float Weight { get; }
}
