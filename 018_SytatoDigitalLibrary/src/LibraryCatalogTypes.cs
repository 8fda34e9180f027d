using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary {
	public sealed class LibraryCatalogRecordOptions : IEquatable<LibraryCatalogRecordOptions> {
		/// <summary>Default catalog set, includes downloaded resources, but no datasets</summary>
		public static readonly LibraryCatalogRecordOptions Default = new LibraryCatalogRecordOptions(false, ResourceAvailability.Available);

		/// <summary>Catalog set for resources that are visible in personal library, includes both downloaded and hosted resources, but no datasets</summary>
		public static readonly LibraryCatalogRecordOptions Visible = new LibraryCatalogRecordOptions(false, ResourceAvailability.Available, ResourceAvailability.CloudResource);

		/// <summary>Catalog set only resources that are downloaded, including no datasets</summary>
		public static readonly LibraryCatalogRecordOptions Local = new LibraryCatalogRecordOptions(false, ResourceAvailability.Available);

		/// <summary>Catalog set for only resources that are hosted, but no datasets</summary>
		public static readonly LibraryCatalogRecordOptions Cloud = new LibraryCatalogRecordOptions(false, ResourceAvailability.CloudResource);

		/// <summary>Catalog set for all resources, downloaded and hosted, and datasets</summary>
		public static readonly LibraryCatalogRecordOptions All = new LibraryCatalogRecordOptions(true, EnumUtility.GetValues<ResourceAvailability>().ToArray());

		/// <summary>Constructor for LibraryCatalogRecordOptions</summary>
		/// <param name="includeDatasets">Include Datasets in resources returned from the catalog</param>
		/// <param name="availabilities">Whitelist of ResourceAvailabilities that are allowed to be returned by the catalog. If empty or null, defaults to Available.</param>
		public LibraryCatalogRecordOptions(bool includeDatasets, params ResourceAvailability[] availabilities) {
			// A null or empty whitelist falls back to Available alone, so IncludeAvailabilities is
			// never empty for options built here.
			IncludeAvailabilities = availabilities?.NullIfEmpty() ?? new[] { ResourceAvailability.Available };
			IncludeDatasets = includeDatasets;
		}

		/// <summary>
		/// Comparison ignores order but not multiplicity in a simple way: the lists must have the
		/// same count and every entry of this list must appear in the other. So [Available,
		/// Available, CloudResource] equals [Available, CloudResource, CloudResource], since both
		/// have three entries and each value is found.
		/// </summary>
		public bool Equals(LibraryCatalogRecordOptions? that) =>
			(that is not null) &&
			IncludeDatasets == that.IncludeDatasets &&
			IncludeAvailabilities.Count == that.IncludeAvailabilities.Count &&
			IncludeAvailabilities.All(x => that.IncludeAvailabilities.Contains(x));

		public override bool Equals(object? that) => Equals(that as LibraryCatalogRecordOptions);

		public override int GetHashCode() => HashCodeUtility.CombineHashCodes(new[] { IncludeAvailabilities.Count.GetHashCode(), IncludeDatasets.GetHashCode() });

		public static bool operator ==(LibraryCatalogRecordOptions? left, LibraryCatalogRecordOptions? right) => ObjectImpl.OperatorEquality(left, right);

		public static bool operator !=(LibraryCatalogRecordOptions? left, LibraryCatalogRecordOptions? right) => ObjectImpl.OperatorInequality(left, right);

		public IReadOnlyList<ResourceAvailability> IncludeAvailabilities { get; }
		public bool IncludeDatasets { get; }
	}

	public sealed class LibraryCatalogRecordImageUpdatedEventArgs : EventArgs {
		public LibraryCatalogRecordImageUpdatedEventArgs(IEnumerable<ResourceImageInfo> imageInfos) {
			// The sequence is stored as given and not copied or enumerated here.
			ImageInfos = imageInfos;
		}

		public IEnumerable<ResourceImageInfo> ImageInfos { get; }
	}

	/// <summary>
	/// A default instance of this struct leaves ResourceId null and Purchased at DateTime's default
	/// value.
	/// </summary>
	public readonly struct LibraryCatalogPurchaseDateInfo {
		public LibraryCatalogPurchaseDateInfo(string strResourceId, DateTime dtPurchased) {
			ResourceId = strResourceId;
			Purchased = dtPurchased;
		}

		public string ResourceId { get; }
		public DateTime Purchased { get; }
	}
}
