/*
 * Models a syntax search query as a tree: SyntaxQuery is the root, SyntaxFeatureGroup nodes hold
 * features joined by a connector and can nest, and SyntaxFeature describes one named feature with
 * an operator and a set of key/value pairs. Writing to MQL and XML, and reading back from XML, are
 * handed to SyntaxQueryUtility. Each type's Clone gives a separate copy: the query round-trips
 * through its own XML, the group rebuilds its feature and child collections, and the feature
 * copies its value set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;

using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Syntax
{
	[ObjectiveCVisible]
	public class SyntaxQuery : SyntaxQueryNode, System.ICloneable
	{
		public static readonly string ResourceIdProperty = ExpressionUtility.GetPropertyName<SyntaxQuery, string>(x => x.ResourceId);
		public static readonly string QueryReferenceRangeProperty = ExpressionUtility.GetPropertyName<SyntaxQuery, ReadOnlyCollection<DataTypeReference>>(x => x.QueryReferenceRange);
		public static readonly string SearchRangeProperty = ExpressionUtility.GetPropertyName<SyntaxQuery, string>(x => x.SearchRange);

		public SyntaxQuery(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// Always null, so a query always reports itself as the root of its tree.
		/// </summary>
		public override TreeNode<SyntaxQueryNode> Parent
		{
			get
			{
				return null;
			}
		}

		public string ResourceId
		{
			get
			{
				return m_strResourceId;
			}
			set
			{
				SetPropertyField(SyntaxQuery.ResourceIdProperty, value, ref m_strResourceId);
			}
		}

		public string TemplateId
		{
			get;
			set;
		}

		public string Category
		{
			get
			{
				return c_strCategory;
			}
		}

		public int Version
		{
			get
			{
				return c_nQueryVersion;
			}
		}


		public ReadOnlyCollection<DataTypeReference> QueryReferenceRange
		{
			get
			{
				return m_dtrQueryReferenceRange;
			}
			set
			{
				SetPropertyField(SyntaxQuery.QueryReferenceRangeProperty, value, ref m_dtrQueryReferenceRange);
			}
		}

		public string SearchRange
		{
			get
			{
				return m_strSearchRange;
			}
			set
			{
				SetPropertyField(SyntaxQuery.SearchRangeProperty, value, ref m_strSearchRange);
			}
		}

		public SyntaxQueryOptions QueryOptions
		{
			get;
			set;
		}

		/// <summary>
		/// Throws instead of returning null, so callers that go through this method can rely on
		/// options having been set.
		/// </summary>
		public override SyntaxQueryOptions GetQueryOptions()
		{
			if (QueryOptions == null)
				throw new System.Exception("QueryOptions should not be null.");

			return QueryOptions;
		}

		public string ToMql()
		{
			return SyntaxQueryUtility.QueryToMql(this);
		}

		public string ToXml()
		{
			return SyntaxQueryUtility.QueryToXml(this);
		}

		public static SyntaxQuery Create(XmlReader reader)
		{
			return Create(reader, "");
		}

		public static SyntaxQuery Create(XmlReader reader, string strTemplateId)
		{
			return SyntaxQueryUtility.CreateQuery(reader, strTemplateId);
		}

		/// <summary>
		/// Builds the copy by writing this query to XML and parsing it back with an empty template
		/// id, so only what ToXml writes carries over. QueryOptions is then assigned from this
		/// instance, so the clone refers to the same options object and does not get its own copy.
		/// </summary>
		public object Clone()
		{
			var strXml = ToXml();

			SyntaxQuery sq = null;

			using (var stringReader = new StringReader(strXml))
				using (var reader = XmlReader.Create(stringReader))
					sq = SyntaxQuery.Create(reader);

			sq.QueryOptions = QueryOptions;

			return sq;
		}

		private const int c_nQueryVersion = 3;
		private const string c_strCategory = "SyntaxQueries";

		private string m_strResourceId;

		private ReadOnlyCollection<DataTypeReference> m_dtrQueryReferenceRange;

		private string m_strSearchRange;
	}

	[ObjectiveCVisible]
	public sealed class SyntaxFeatureGroup : TreeNode<SyntaxFeatureGroup>, System.ICloneable
	{
		public static readonly string NameProperty = ExpressionUtility.GetPropertyName<SyntaxFeatureGroup, string>(x => x.Name);
		public static readonly string ConnectorProperty = ExpressionUtility.GetPropertyName<SyntaxFeatureGroup, string>(x => x.Connector);
		public static readonly string FeaturesProperty = ExpressionUtility.GetPropertyName<SyntaxFeatureGroup, ReadOnlyObservableCollection<SyntaxFeature>>(x => x.Features);

		public SyntaxFeatureGroup(string strName, string strConnector)
		{
			m_strName = strName;
			m_strConnector = strConnector;
			// Features live in a private observable list that is exposed only through the
			// read-only wrapper below, so every change goes through AddFeature, RemoveFeature or
			// ReplaceFeature.
			m_collFeatures = Sytato.Utility.Windows.ObservableCollectionUtility.Create(new List<SyntaxFeature>());
			m_collFeaturesReadOnly = new ReadOnlyObservableCollection<SyntaxFeature>(m_collFeatures);
		}

		public string Name
		{
			get
			{
				return m_strName;
			}
			set
			{
				SetPropertyField(SyntaxFeatureGroup.NameProperty, value, ref m_strName);
			}
		}

		public string Connector
		{
			get
			{
				return m_strConnector;
			}
			set
			{
				SetPropertyField(SyntaxFeatureGroup.ConnectorProperty, value, ref m_strConnector);
			}
		}

		public ReadOnlyObservableCollection<SyntaxFeature> Features
		{
			get
			{
				return m_collFeaturesReadOnly;
			}
		}

		/// <summary>
		/// Null features and features with no values are dropped without error, but the Features
		/// change is raised in every case.
		/// </summary>
		public void AddFeature(SyntaxFeature feature)
		{
			if (feature != null && feature.Values.Count != 0)
				m_collFeatures.Add(feature);

			RaisePropertyChanged(FeaturesProperty);
		}

		public bool RemoveFeature(SyntaxFeature feature)
		{
			var bSuccess = m_collFeatures.Remove(feature);

			RaisePropertyChanged(FeaturesProperty);

			return bSuccess;
		}

		/// <summary>
		/// Returns true even when oldFeature was not present or newFeature was rejected by
		/// AddFeature. The new feature is appended at the end and does not take the old one's
		/// position.
		/// </summary>
		public bool ReplaceFeature(SyntaxFeature oldFeature, SyntaxFeature newFeature)
		{
			RemoveFeature(oldFeature);
			AddFeature(newFeature);

			return true;
		}

		/// <summary>
		/// MemberwiseClone alone would leave the copy sharing this group's collections. Both the
		/// feature list and the child list are therefore replaced with fresh ones, then refilled
		/// with cloned features and recursively cloned child groups.
		/// </summary>
		public object Clone()
		{
			var sfg = (SyntaxFeatureGroup)this.MemberwiseClone();
			sfg.m_collFeatures = Sytato.Utility.Windows.ObservableCollectionUtility.Create<SyntaxFeature>();
			sfg.m_collFeaturesReadOnly = new ReadOnlyObservableCollection<SyntaxFeature>(sfg.m_collFeatures);

			foreach (var feature in m_collFeatures)
				sfg.m_collFeatures.Add((SyntaxFeature)feature.Clone());

			sfg.m_children = Sytato.Utility.Windows.ObservableCollectionUtility.Create<TreeNode<SyntaxFeatureGroup>>();
			sfg.m_readOnlyChildren = new ReadOnlyObservableCollection<TreeNode<SyntaxFeatureGroup>>(sfg.m_children);

			// The cast requires every child to be a SyntaxFeatureGroup; any other TreeNode child
			// throws InvalidCastException here.
			foreach (SyntaxFeatureGroup child in this.Children)
				sfg.AddChild((SyntaxFeatureGroup)child.Clone());

			return sfg;
		}

		private string m_strConnector;

		private string m_strName;

		private ObservableCollection<SyntaxFeature> m_collFeatures;
		private ReadOnlyObservableCollection<SyntaxFeature> m_collFeaturesReadOnly;
	}

	[ObjectiveCVisible]
	public sealed class SyntaxFeature : System.IEquatable<SyntaxFeature>, System.ICloneable
	{
		/// <summary>
		/// strName is required, and a null bAgreement is stored as false. listValues is copied into
		/// a set, so duplicate pairs collapse: two identical pairs give a Values count of 1.
		/// </summary>
		public SyntaxFeature(string strName, SyntaxFeatureOperator sfoOperator, string strLabel, string strMetaFeature, bool? bAgreement, List<KeyValuePair<string, string>> listValues)
		{
			if (strName == null)
				throw new ArgumentNullException("strName");

			m_strName = strName;
			m_sfoOperator = sfoOperator;
			m_strLabel = strLabel;
			m_strMetaFeature = strMetaFeature;
			m_bAgreement = bAgreement ?? false;
			m_listValues = new HashSet<KeyValuePair<string, string>>(listValues);
		}

		public string Name
		{
			get
			{
				return m_strName;
			}
		}

		public SyntaxFeatureOperator Operator
		{
			get
			{
				return m_sfoOperator;
			}
		}

		public string Label
		{
			get
			{
				return m_strLabel;
			}
		}

		public string MetaFeature
		{
			get
			{
				return m_strMetaFeature;
			}
		}

		public bool Agreement
		{
			get
			{
				return m_bAgreement;
			}
		}

		/// <summary>
		/// Returns a new snapshot on each call, built from a hash set, so the order need not match
		/// the constructor's list.
		/// </summary>
		public ReadOnlyCollection<KeyValuePair<string, string>> Values
		{
			get
			{
				return m_listValues.ToList().AsReadOnly();
			}
		}

		/// <summary>
		/// Two features are equal when their name and agreement match. Operator, label, meta
		/// feature and values are ignored, so features that differ only in their values compare
		/// equal.
		/// </summary>
		public bool Equals(SyntaxFeature other)
		{
			if (other == null)
				return false;

			return
				m_strName.Equals(other.m_strName) &&
				m_bAgreement == other.m_bAgreement;
		}

		/// <summary>
		/// Hashes the name only, which stays consistent with Equals because equal features always
		/// share a name.
		/// </summary>
		public override int GetHashCode()
		{
			return m_strName.GetHashCode();
		}

		/// <summary>
		/// Only the value set is replaced; the other fields are readonly and are carried over as
		/// they are by MemberwiseClone.
		/// </summary>
		public object Clone()
		{
			var sf = (SyntaxFeature)this.MemberwiseClone();
			sf.m_listValues = new HashSet<KeyValuePair<string, string>>();

            foreach (var kvp in m_listValues)
            {
                    sf.m_listValues.Add(new KeyValuePair<string, string>(kvp.Key, kvp.Value));
            }

			return sf;
		}

		private readonly string m_strName;

		private readonly SyntaxFeatureOperator m_sfoOperator;

		private readonly string m_strLabel;

		private readonly string m_strMetaFeature;
		
		private readonly bool m_bAgreement;

		private HashSet<KeyValuePair<string, string>> m_listValues;
	}
}
