namespace Sytato.DigitalLibrary.Guides
{
    using Sytato.DataTypes;
    using Sytato.Utility;
    using Sytato.Utility.Diagnostics;
    using Sytato.Utility.NativeInterop;
    using Sytato.Utility.Parsing;
    using System;
    using Sytato.DigitalLibrary.Resources;

    /// <summary>
    /// Base for all guide keys; subclasses supply kind, reference, sort keys, equality and their
    /// own saved parameters.
    /// </summary>
    [ObjectiveCVisible]
    public abstract class GuideKey : IEquatable<GuideKey>
    {
        public DataTypeReference Reference
        {
            get
            {
                return this.ReferenceCore;
            }
        }

        public string SaveToString()
        {
            // The kind is stored under the empty-string key so a loader can read it first and
            // choose the subclass before reading the rest.
            ParametersDictionaryBuilder builder = new ParametersDictionaryBuilder();
            builder.Add("", this.Kind.ToString());
            // Subclasses add their own parameters after the kind; they must avoid the empty-string
            // key or they would collide with it.
            this.OnSave(builder);
            return builder.ToParametersDictionary().ToString();
        }

        /// <summary>
        /// Operators go through ObjectImpl so comparisons involving null don't call Equals on a
        /// null reference.
        /// </summary>
        public static bool operator ==(GuideKey left, GuideKey right)
        {
            return ObjectImpl.OperatorEquality(left, right);
        }

        public static bool operator !=(GuideKey left, GuideKey right)
        {
            return ObjectImpl.OperatorInequality(left, right);
        }

        /// <summary>
        /// The same key in the form 018's guide store (GuideTransactions.GuideManager) keeps: both
        /// save to the same string. Null for null, and for the kinds that store doesn't know
        /// (topic and sermon-theme keys).
        /// </summary>
        public static implicit operator Sytato.DigitalLibrary.GuideTransactions.GuideKey(GuideKey key)
        {
            return key == null ? null : Sytato.DigitalLibrary.GuideTransactions.GuideKeyUtility.LoadKeyFromString(key.SaveToString());
        }

        /// <summary>
        /// Gets the GuideKeyKind for this key.
        /// </summary>
        public abstract GuideKeyKind Kind { get; }

        /// <summary>
        /// Gets the data type associated with this key.
        /// </summary>
        public abstract string DataType { get; }

        /// <summary>
        /// Gets the start sort key.
        /// </summary>
        public abstract byte[] StartSortKey { get; }

        /// <summary>
        /// Gets the past-end sort key.
        /// </summary>
        public abstract byte[] PastEndSortKey { get; }

        /// <summary>
        /// Gets a normalized copy of this key.
        /// </summary>
        /// <returns>normalized key</returns>
        public abstract GuideKey NormalizedKey();

        /// <summary>
        /// Renders this key as a string for showing in the UI.
        /// </summary>
        /// <param name="resourceLists">resourceLists</param>
        /// <returns>rendered string</returns>
        public abstract string Render(ResourceLists resourceLists);

        /// <summary>
        /// Determines whether or not this key is equal to some other key.
        /// </summary>
        /// <param name="other">other</param>
        /// <returns>whether or not that key is equal to this one</returns>
        public abstract bool Equals(GuideKey other);

        /// <summary>
        /// Determines whether or not this key is equal to some other key.
        /// </summary>
        /// <param name="obj">obj</param>
        /// <returns>whether or not that key is equal to this one</returns>
        public abstract override bool Equals(object obj);

        /// <summary>
        /// Returns a possibly-unique hash code for this object.
        /// </summary>
        /// <returns>hash code</returns>
        public abstract override int GetHashCode();

        /// <summary>
        /// Determines whether or not a given key is semantically equivalent to this key.
        /// </summary>
        /// <param name="other">other</param>
        /// <param name="resourceLists">resourceLists</param>
        /// <returns>whether or not there's likely to be no semantic difference between the
        /// two keys.</returns>
        public abstract bool IsEquivalentTo(GuideKey other, ResourceLists resourceLists);

        /// <summary>
        /// Called by SaveToString after the kind entry has been written.
        /// </summary>
        protected abstract void OnSave(ParametersDictionaryBuilder dictionary);
        /// <summary>
        /// Backs the public Reference property so subclasses can supply the value without the
        /// public member being virtual.
        /// </summary>
        protected abstract DataTypeReference ReferenceCore { get; }
    }
}
