/*
 * Exposes reference indexes as a read-only map from data type to index, keyed internally by data
 * type name. Each lookup and each enumeration step builds a new index from the stored metadata and
 * the shared connector pool, so repeated lookups return distinct instances.
 */
namespace Sytato.SearchEngine.Resource;

using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Data;
using Wintellect.PowerCollections;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

public sealed class TextSegmentReferenceIndexDictionary : ReadOnlyDictionaryBase<DataType, TextSegmentReferenceIndex>
{
	private readonly Dictionary<string, TextSegmentReferenceIndexMetadata> m_dictDataTypes;
	private readonly ObjectPool<IConnector> m_poolConnectors;

	/// <summary>
	/// The metadata map is copied, so later changes to the caller's dictionary are not seen.
	/// </summary>
	internal TextSegmentReferenceIndexDictionary(ObjectPool<IConnector> poolConnectors, IDictionary<string, TextSegmentReferenceIndexMetadata> dictDataTypes)
	{
		this.m_poolConnectors = poolConnectors;
		this.m_dictDataTypes = new(dictDataTypes);
	}

	public override bool TryGetValue(DataType key, [NotNullWhen(true)] out TextSegmentReferenceIndex? value)
	{
		if (key is null)
			throw new ArgumentNullException(nameof(key));

		return this.TryGetValue(key.Name, out value);
	}

	/// <summary>
	/// A null name makes the underlying Dictionary throw ArgumentNullException.
	/// </summary>
	public bool TryGetValue(string key, [NotNullWhen(true)] out TextSegmentReferenceIndex? value)
	{
		bool result = this.m_dictDataTypes.TryGetValue(key, out var metadata);
		value = result ? this.CreateIndex(metadata) : null;
		return result;
	}

	public override int Count => this.m_dictDataTypes.Count;

	/// <summary>
	/// Resolves each stored name through the global data type registry. A name missing from the
	/// registry throws InvalidOperationException partway through enumeration.
	/// </summary>
	public override IEnumerator<KeyValuePair<DataType, TextSegmentReferenceIndex>> GetEnumerator()
	{
		foreach (var pair in this.m_dictDataTypes)
		{
			var dataType = DataTypeManager.Instance.DataTypes.GetValueOrDefault(pair.Key)
				?? throw new InvalidOperationException(StringUtility.FormatInvariant("Missing data type '{0}'.", pair.Key));
			yield return new KeyValuePair<DataType, TextSegmentReferenceIndex>(dataType, this.CreateIndex(pair.Value));
		}
	}

	private TextSegmentReferenceIndex CreateIndex(TextSegmentReferenceIndexMetadata metadata)
	{
		return TextSegmentIndexManager.CreateReferenceIndex(this.m_poolConnectors, metadata);
	}
}
