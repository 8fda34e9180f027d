#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;

using Sytato.Utility;
using Sytato.Utility.Windows;

using Sytato.DigitalLibrary.Syntax;

#endregion Using Directives

namespace Sytato.DigitalLibrary.Syntax
{
    //=====================================================================
    /// <summary>
    /// The class holds the parameters for a single complex query object.
    /// </summary>
    //=====================================================================
    [ObjectiveCVisible]
    public sealed class SyntaxQueryObject : SyntaxQueryNode, ICloneable
    {
        //=========================
        // Construction
        //=========================

        #region Constructors

        //----------------------------------------------------
        /// <summary>
        /// Basic constructor for the query object node.
        /// </summary>
        /// <param name="strType">Type of query object node.</param>
        /// <param name="strId">ID to assign (if not specified,
        /// then an automatic ID will be assigned).</param>
        //----------------------------------------------------
        public SyntaxQueryObject(string strType, string strId)
            : this(strType)
        {
            // This runs after the chained constructor has generated an automatic ID and replaces
            // it; passing null keeps the automatic ID.
            if (strId != null)
                m_strId = strId;
        }

        //----------------------------------------------------
        /// <summary>
        /// Basic constructor that assigns parameters to defaults.
        /// </summary>
        /// <param name="strType">Type of object this query
        /// node should hold.</param>
        //----------------------------------------------------
        public SyntaxQueryObject(string strType)
            : this(new SyntaxQueryObjectType()
            {
                Type = strType,
                SkipsLevels = false
            })
        { }

        //----------------------------------------------------
        /// <summary>
        /// Basic constructor that assigns parameters to defaults,
        /// using the SyntaxQueryObjectType as the base value.
        /// </summary>
        /// <param name="settings">Parameters to use to initialize
        /// the object.</param>
        //----------------------------------------------------
        public SyntaxQueryObject(SyntaxQueryObjectType settings)
            : base(settings.Type)
        {
            // Type is set through the property even though the base constructor also receives it,
            // so the field here is filled and change notification runs.
            Type = settings.Type;

            // The ID is "T" followed by a GUID in "N" format, 32 hex digits with no hyphens, for
            // example "T3f2504e04f8911d39a0c0305e82c3301"; that gives 33 characters with no
            // separators.
            m_strId = String.Format("T{0}", Guid.NewGuid().ToString("N"));
            // The root group starts as an AND group named "root"; conditions are added to it
            // later, so it is never null for a constructed node.
            m_sfgRootFeatureGroup = new SyntaxFeatureGroup("root", "AND");
            m_bSkipsLevels = settings.SkipsLevels;

            m_bIsPresent = true;
            m_firstLast = FirstLastValue.Any;
            m_repeat = RepeatValue.Once;

            // A new list is created for each instance; Clone gives a cloned node its own copy
            // of this list.
            MorphologyReferences = new List<string>();

            // Any change inside the feature group is reported as a change to RootFeatureGroup
            // itself, so observers of this node see edits to nested conditions.
            RootFeatureGroup.PropertyChanged +=
                (sender, e) => { RaisePropertyChanged(RootFeatureGroupProperty); };
        }

        #endregion Constructors

        //=========================
        // Public Properties
        //=========================

        #region Query Node Options

        public static readonly String TypeProperty =
            ExpressionUtility.GetPropertyName<SyntaxQueryObject, String>(x => x.Type);
        public static readonly String IdProperty =
            ExpressionUtility.GetPropertyName<SyntaxQueryObject, String>(x => x.Id);
        public static readonly String IsPresentProperty =
            ExpressionUtility.GetPropertyName<SyntaxQueryObject, bool>(x => x.IsPresent);
        public static readonly String FirstLastProperty =
            ExpressionUtility.GetPropertyName<SyntaxQueryObject, FirstLastValue>(x => x.FirstLast);
        public static readonly String RepeatProperty =
            ExpressionUtility.GetPropertyName<SyntaxQueryObject, RepeatValue>(x => x.Repeat);
        public static readonly String HighlightProperty =
            ExpressionUtility.GetPropertyName<SyntaxQueryObject, bool>(x => x.Highlight);
        public static readonly String SkipsLevelsProperty =
            ExpressionUtility.GetPropertyName<SyntaxQueryObject, bool>(x => x.SkipsLevels);
        public static readonly String TextGeneralProperty =
            ExpressionUtility.GetPropertyName<SyntaxQueryObject, String>(x => x.TextGeneral);
        public static readonly String LimitProperty =
            ExpressionUtility.GetPropertyName<SyntaxQueryObject, String>(x => x.Limit);
        public static readonly String LimitMinProperty =
            ExpressionUtility.GetPropertyName<SyntaxQueryObject, int>(x => x.LimitMin);
        public static readonly String LimitMaxProperty =
            ExpressionUtility.GetPropertyName<SyntaxQueryObject, int>(x => x.LimitMax);
        public static readonly String LexemeGeneralProperty =
            ExpressionUtility.GetPropertyName<SyntaxQueryObject, String>(x => x.LexemeGeneral);
        public static readonly String RepeatMinProperty =
            ExpressionUtility.GetPropertyName<SyntaxQueryObject, int>(x => x.RepeatMin);
        public static readonly String RepeatMaxProperty =
            ExpressionUtility.GetPropertyName<SyntaxQueryObject, int>(x => x.RepeatMax);
        public static readonly String RootFeatureGroupProperty =
            ExpressionUtility.GetPropertyName<SyntaxQueryObject, SyntaxFeatureGroup>(x => x.RootFeatureGroup);

        //----------------------------------------------------
        /// <summary>
        /// The type of syntax/semantic object represented.
        /// </summary>
        //----------------------------------------------------
        public String Type
        {
            // A null type reads as an empty string, so IsOperator and other string callers never
            // receive null.
            get { return m_strType ?? ""; }
            set { SetPropertyField(TypeProperty, value, ref m_strType); }
        }

        //----------------------------------------------------
        /// <summary>
        /// The internal ID of the object (cannot be changed).
        /// </summary>
        //----------------------------------------------------
        public String Id
        {
            get { return m_strId; }
        }

        //----------------------------------------------------
        /// <summary>
        /// The type of 'presence' qualifier that has been set
        /// for this syntax/semantic object.
        /// </summary>
        //----------------------------------------------------
        public bool IsPresent
        {
            get { return m_bIsPresent; }
            set { SetPropertyField(IsPresentProperty, value, ref m_bIsPresent); }
        }

        //----------------------------------------------------
        /// <summary>
        /// The type of 'first/last' qualifier that has been set
        /// for this syntax/semantic object.
        /// </summary>
        //----------------------------------------------------
        public FirstLastValue FirstLast
        {
            get { return m_firstLast; }
            set { SetPropertyField(FirstLastProperty, value, ref m_firstLast); }
        }

        //----------------------------------------------------
        /// <summary>
        /// The type of repeat qualifier that has been set
        /// for this syntax/semantic object.
        /// </summary>
        //----------------------------------------------------
        public RepeatValue Repeat
        {
            get { return m_repeat; }
            set { SetPropertyField(RepeatProperty, value, ref m_repeat); }
        }

        //----------------------------------------------------
        /// <summary>
        /// Whether or not the system should attempt to include
        /// this object when highlighting results.
        /// </summary>
        //----------------------------------------------------
        public bool Highlight
        {
            get { return m_bHighlight; }
            set { SetPropertyField(HighlightProperty, value, ref m_bHighlight); }
        }

        //----------------------------------------------------
        /// <summary>
        /// Whether or not this object should skip over tree levels
        /// in the hierarchy (used when object directly follows
        /// an operator).
        /// </summary>
        //----------------------------------------------------
        public bool SkipsLevels
        {
            get { return m_bSkipsLevels; }
            set { SetPropertyField(SkipsLevelsProperty, value, ref m_bSkipsLevels); }
        }

        //----------------------------------------------------
        /// <summary>
        /// The general text to search for inside this node
        /// (unrestricted text).
        /// </summary>
        //----------------------------------------------------
        public String TextGeneral
        {
            get { return m_strTextGeneral; }
            set { SetPropertyField(TextGeneralProperty, value, ref m_strTextGeneral); }
        }

        //----------------------------------------------------
        /// <summary>
        /// Specifies how a limit qualifier is to be parsed
        /// (if any).
        /// </summary>
        //----------------------------------------------------
        public String Limit
        {
            get { return m_strLimit; }
            set { SetPropertyField(LimitProperty, value, ref m_strLimit); }
        }

        //----------------------------------------------------
        /// <summary>
        /// If the Limit type is set to Min/Max, then this indicates
        /// the minimum number of words away from the previous term
        /// that this term must appear.
        /// </summary>
        //----------------------------------------------------
        public int LimitMin
        {
            // Stored with no check against LimitMax, so a minimum above the maximum is accepted as
            // given.
            get { return m_nLimitMin; }
            set { SetPropertyField(LimitMinProperty, value, ref m_nLimitMin); }
        }

        //----------------------------------------------------
        /// <summary>
        /// If the Limit type is set to Min/Max, then this indicates
        /// the maximum number of words away from the previous term
        /// that this term may appear.
        /// </summary>
        //----------------------------------------------------
        public int LimitMax
        {
            get { return m_nLimitMax; }
            set { SetPropertyField(LimitMaxProperty, value, ref m_nLimitMax); }
        }

        //----------------------------------------------------
        /// <summary>
        /// The unrestricted text to search for as a lexeme.
        /// </summary>
        //----------------------------------------------------
        public String LexemeGeneral
        {
            get { return m_strLexemeGeneral; }
            set { SetPropertyField(LexemeGeneralProperty, value, ref m_strLexemeGeneral); }
        }

        //----------------------------------------------------
        /// <summary>
        /// Defines the minimum number of times this object must
        /// be repeated.
        /// </summary>
        //----------------------------------------------------
        public int RepeatMin
        {
            // Not checked against RepeatMax, and it is stored whatever Repeat is set to.
            get { return m_nRepeatMin; }
            set { SetPropertyField(RepeatMinProperty, value, ref m_nRepeatMin); }
        }

        //----------------------------------------------------
        /// <summary>
        /// Defines the maximum number of times this object can be
        /// repeated.
        /// </summary>
        //----------------------------------------------------
        public int RepeatMax
        {
            get { return m_nRepeatMax; }
            set { SetPropertyField(RepeatMaxProperty, value, ref m_nRepeatMax); }
        }

        //----------------------------------------------------
        /// <summary>
        /// Gets whether or not this is an operator.
        /// </summary>
        //----------------------------------------------------
        public bool IsOperator
        {
            // Operator nodes are recognised only by the "operator:" prefix, compared
            // case-insensitively; "Operator:OR" counts, while a bare "operator" with no colon does
            // not.
            get { return Type.StartsWith(c_strOperatorPrefix, StringComparison.OrdinalIgnoreCase); }
        }

        //----------------------------------------------------
        /// <summary>
        /// Gets the feature group associated with this node.
        /// </summary>
        //----------------------------------------------------
        public SyntaxFeatureGroup RootFeatureGroup
        {
            get { return m_sfgRootFeatureGroup; }
        }

        public List<string> MorphologyReferences
        {
            get;
            set;
        }

        //----------------------------------------------------
        /// <summary>
        /// Gets the query options that this node depends on.
        /// </summary>
        //----------------------------------------------------
        public override SyntaxQueryOptions GetQueryOptions()
        {
            // Options are inherited from the nearest ancestor; a detached node, such as a freshly
            // returned clone, gets null.
            if (Parent != null)
            {
                // The cast assumes every parent is a SyntaxQueryNode and throws otherwise.
                SyntaxQueryNode node = (SyntaxQueryNode)Parent;
                return node.GetQueryOptions();
            }

            return null;
        }

        #endregion Query Node Options

        //=========================
        // Public Methods
        //=========================

        #region Public Methods

        //----------------------------------------------------
        /// <summary>
        /// Allows for cloning of a query object node.
        /// </summary>
        /// <returns>Returns a copy of the query object node.</returns>
        //----------------------------------------------------
        public Object Clone()
        {
            // MemberwiseClone copies every field by reference, so the copy starts out sharing the
            // parent, container, feature group, child collections and MorphologyReferences list
            // with this node; the steps below replace the shared pieces one by one.
            SyntaxQueryObject newNode = (SyntaxQueryObject)this.MemberwiseClone();
            if (m_parent != null)
            {
                // The copied parent reference still points at this node's parent, so it is
                // disassociated here to keep the clone from being attached to that parent; the
                // clone is returned detached.
                m_parent.Disassociate(newNode);
            }
            // Clearing Container keeps the detached copy from reporting itself as still held by
            // this node's container.
            newNode.Container = null;

            // A fresh ID is generated because the copied ID would collide with this node's; Id has
            // no setter, so this field write is the only way to give the clone its own ID.
            newNode.m_strId = String.Format("T{0}", Guid.NewGuid().ToString("N"));
            newNode.MorphologyReferences = MorphologyReferences == null ? null : new List<string>(MorphologyReferences);

            // Make a copy of the feature group, but make sure to re-assign to the
            // actual copied object (which did NOT get copied by the MemberwiseClone
            // copy constructor). Then assign an event handler to the cloned object
            // to notify the node when the feature group changes.
            newNode.m_sfgRootFeatureGroup = (SyntaxFeatureGroup)m_sfgRootFeatureGroup.Clone();

            // The handler wired up in the constructor captured the original node, so without this
            // new subscription changes to the cloned feature group would raise
            // RootFeatureGroupProperty on the original node instead of the clone.
            newNode.RootFeatureGroup.PropertyChanged +=
                (sender, e) => { newNode.RaisePropertyChanged(RootFeatureGroupProperty); };

            // It's a new list of children, so we need to create a new entry for it
            // here. It will automatically add all of the children to it individually.
            newNode.m_children = ObservableCollectionUtility.Create<TreeNode<SyntaxQueryNode>>();
            // The read-only wrapper must be rebuilt over the new collection; otherwise it would
            // keep exposing the original node's children.
            newNode.m_readOnlyChildren = new ReadOnlyObservableCollection<TreeNode<SyntaxQueryNode>>(newNode.m_children);

            // Each child is cast to SyntaxQueryObject, so a child of any other node type would
            // throw InvalidCastException here.
            foreach (SyntaxQueryObject original in this.Children)
            {
                // Children are cloned recursively, so the whole subtree gets new IDs and new
                // feature groups.
                SyntaxQueryObject nodeObj = (SyntaxQueryObject)original.Clone();
                // AddChild is run against the new, empty collection so each cloned child is
                // attached to the clone rather than to this node.
                newNode.AddChild(nodeObj);
            }

            return newNode;
        }

        #endregion Public Methods

        //=========================
        // Private Fields
        //=========================

        #region Private Fields

        private const string c_strOperatorPrefix = "operator:";

        private RepeatValue m_repeat;
        private string m_strLimit;
        private string m_strTextGeneral;
        private bool m_bSkipsLevels;
        private bool m_bHighlight;
        private FirstLastValue m_firstLast;
        private bool m_bIsPresent;
        private string m_strId;
        private string m_strType;
        private int m_nLimitMin;
        private int m_nLimitMax;
        private string m_strLexemeGeneral;
        private int m_nRepeatMin;
        private int m_nRepeatMax;
        private SyntaxFeatureGroup m_sfgRootFeatureGroup;

        #endregion Private Fields

        //=========================
        // Public Enums
        //=========================

        public enum FirstLastValue
        {
            Any, // no qualifier
            First, // :first qualifier
            Last, // :last qualifier
            Only // :only qualifier
        }

        public enum RepeatValue
        {
            Once, // no repeat qualifier
            Any, // :+ repeat qualifier
            /// <summary>
            /// MinMax uses both RepeatMin and RepeatMax, while Min uses only RepeatMin.
            /// </summary>
            MinMax, // :min=X:max=Y
            Min, // :min=X
            ZeroOrMore // :* repeat qualifier
        }
    }
}
