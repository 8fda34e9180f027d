/*
 * Converts label attributes between the LabelAttributeData contract and the typed
 * LabelEntryAttribute model. In the contract the type is a string and the valid values are one
 * semicolon-joined string. Incoming data goes through ToLabelEntryAttribute, which maps the type
 * string with ToLabelEntryAttributeType and splits the valid values with ParseValidValues. It then
 * hands both to CreateTypedAttribute, which picks the factory or subclass for that type. Outgoing
 * attributes take the opposite path through ToLabelAttributeType and GetValidValues, and no state
 * is shared, so the methods can be called in any order.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.LabelEntry;
using Sytato.Utility;
using Sytato.Utility.Invariant;
using Lorvinix.Documents.Contracts.Labels.V1;

namespace Sytato.DigitalLibrary
{
    /// <summary>
    /// Holds only static methods and no fields, so nothing it does depends on an instance.
    /// </summary>
    public sealed class LabelEntryAttributeTypeHelper
    {
        /// <summary>
        /// Create a <see cref="LabelEntryAttribute"/> instance that lists no valid values.
        /// </summary>
        public static LabelEntryAttribute CreateTypedAttribute(string name, LabelEntryAttributeType type, ReadOnlyCollection<string> stringAttributeValues, bool isRequired)
        {
            // Passes null valid values, and only the ListInstance branch reads them, so for every
            // other type this overload gives the same result as the longer one.
            return CreateTypedAttribute(name, type, stringAttributeValues, isRequired, null);
        }

        /// <summary>
        /// Create a <see cref="LabelEntryAttribute"/> instance using a string name and value collection.
        /// </summary>
        /// <param name="name">The label attribute name.</param>
        /// <param name="type">The LabelEntryAttribute type.</param>
        /// <param name="stringAttributeValues">All of the string-based attribute values for this attribute.</param>
        /// <param name="isRequired">True if this attribute is required, false otherwise.</param>
        /// <param name="validValues">A list of values that are valid for this label attribute.</param>
        /// <returns>A new LabelAttribute instance.</returns>
        public static LabelEntryAttribute CreateTypedAttribute(string name, LabelEntryAttributeType type, ReadOnlyCollection<string> stringAttributeValues, bool isRequired, ReadOnlyCollection<string> validValues)
        {
            // Each branch turns the same string values into a differently typed attribute, while
            // name and isRequired pass through unchanged in every branch.
            switch (type)
            {
                case LabelEntryAttributeType.Any:
                    // Any takes neither the string values nor the valid values, so values supplied
                    // for an untyped attribute are not kept.
                    return LabelEntryAttribute.CreateUntyped(name, isRequired);

                case LabelEntryAttributeType.String:
                    return LabelEntryAttribute.CreateString(name, stringAttributeValues, isRequired);

                case LabelEntryAttributeType.Number:
                    // Each string is parsed on its own, and entries the parser turns into null are
                    // dropped instead of raising an error. For example, two strings of which only
                    // one parses give an attribute holding a single number.
                    return LabelEntryAttribute.CreateNumber(name, stringAttributeValues.Select(InvariantConvert.TryParseDouble).WhereNotNull(), isRequired);

                case LabelEntryAttributeType.Boolean:
                    // Same filtering as Number: strings that do not parse as booleans are left out
                    // without any error.
                    return LabelEntryAttribute.CreateBoolean(name, stringAttributeValues.Select(InvariantConvert.TryParseBoolean).WhereNotNull(), isRequired);

                case LabelEntryAttributeType.ListTemplate:
                    // The whole collection becomes one element of the list of lists, so the values
                    // a and b give a single list value holding both, not two values.
                    return LabelEntryAttribute.CreateList(name, new[] {stringAttributeValues}, isRequired);

                case LabelEntryAttributeType.ListInstance:
                    // The only branch that uses validValues; when no valid values were given, null
                    // is passed through.
                    return LabelEntryAttribute.CreateListInstance(name, stringAttributeValues, isRequired, validValues);

                case LabelEntryAttributeType.Reference:
                case LabelEntryAttributeType.BkPerson:
                case LabelEntryAttributeType.BkPlace:
                case LabelEntryAttributeType.BkThing:
                case LabelEntryAttributeType.BkConcept:
                case LabelEntryAttributeType.BkEvent:
                case LabelEntryAttributeType.BkUniversalTimelineEvent:
                case LabelEntryAttributeType.BkPreachingTheme:
                case LabelEntryAttributeType.BkThematicOutline:
                case LabelEntryAttributeType.BibleReference:
                case LabelEntryAttributeType.Lemma:
                case LabelEntryAttributeType.WordSense:
                case LabelEntryAttributeType.Date:
                case LabelEntryAttributeType.CulturalConcept:
                case LabelEntryAttributeType.Root:
                    // All reference-like types share one attribute class that keeps the specific
                    // type, so ToLabelAttributeType can map it back later. Strings that
                    // TryLoadReference turns into null are dropped.
                    return new LabelEntryReferenceAttribute(name, stringAttributeValues.Select(DataTypeUtility.TryLoadReference).WhereNotNull(), type, isRequired);

                default:
                    // Reached only for enum values not named above, such as an integer cast to the
                    // enum. Date, CulturalConcept and Root do not land here because they are
                    // listed in the reference group.
                    throw new ArgumentException(StringUtility.FormatInvariant("Unknown attribute type: {0}.", Enum.GetName(type.GetType(), type)));
            }
        }

        /// <summary>
        /// Convert a <see cref="Lorvinix.Documents.Contracts.Labels.V1.LabelAttributeData"/> to a <see cref="LabelEntryAttribute"/>.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <returns>The LabelEntryAttribute.</returns>
        public static LabelEntryAttribute ToLabelEntryAttribute(LabelAttributeData attribute)
        {
            // Arguments are evaluated left to right, so an unknown type string throws from
            // ToLabelEntryAttributeType before the valid values are split. A null attribute throws
            // on the first member access.
            return CreateTypedAttribute(attribute.Name, ToLabelEntryAttributeType(attribute.Type), attribute.Values,
                attribute.IsRequired, ParseValidValues(attribute.ValidValues));
        }

        /// <summary>
        /// Parses the valid values for a <see cref="Lorvinix.Documents.Contracts.Labels.V1.LabelAttributeData"/>.
        /// </summary>
        /// <param name="validValues">The value of <see cref="Lorvinix.Documents.Contracts.Labels.V1.LabelAttributeData.ValidValues" />.</param>
        /// <returns>The valid values.</returns>
        public static ReadOnlyCollection<string> ParseValidValues(string validValues)
        {
            // Splitting keeps empty pieces and does not trim, so "a;;b" gives three entries with
            // an empty middle one, and an empty string gives one empty entry; only null yields
            // null.
            return validValues == null ? null : validValues.Split(';').ToReadOnlyCollection();
        }

        /// <summary>
        /// Convert a <see cref="LabelEntryAttribute"/> to a <see cref="Lorvinix.Documents.Contracts.Labels.V1.LabelAttributeData"/>.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <returns>The LabelAttributeData.</returns>
        public static LabelAttributeData ToLabelAttributeData(LabelEntryAttribute attribute)
        {
            // This is the inverse of ToLabelEntryAttribute. Date, CulturalConcept and Root are
            // written out as None, so on the way back they come in as Any. If they still carry
            // values, CreateTypedAttribute creates an untyped attribute.
            return new LabelAttributeData
            {
                Name = attribute.Name,
                Type = ToLabelAttributeType(attribute.Type),
                Values = attribute.GetStringValues(),
                IsRequired = attribute.IsRequired,
                ValidValues = GetValidValues(attribute)
            };
        }

        /// <summary>
        /// Convert a <see cref="LabelAttributeData.Type"/> string to a <see cref="LabelEntryAttributeType"/>.
        /// </summary>
        /// <param name="type">The <see cref="LabelAttributeData.Type"/>.</param>
        /// <returns>The LabelEntryAttributeType.</returns>
        public static LabelEntryAttributeType ToLabelEntryAttributeType(string type)
        {
            // String == is ordinal and case sensitive, so a type string that differs only in case
            // is not matched and ends at the final throw; a missing type is treated like None.
            if (type == null || type == LabelAttributeType.None)
                return LabelEntryAttributeType.Any;

            if (type == LabelAttributeType.String)
                return LabelEntryAttributeType.String;

            if (type == LabelAttributeType.Number)
                return LabelEntryAttributeType.Number;

            if (type == LabelAttributeType.Bool)
                return LabelEntryAttributeType.Boolean;

            if (type == LabelAttributeType.Reference)
                return LabelEntryAttributeType.Reference;

            if (type == LabelAttributeType.Person)
                return LabelEntryAttributeType.BkPerson;

            if (type == LabelAttributeType.Place)
                return LabelEntryAttributeType.BkPlace;

            if (type == LabelAttributeType.Thing)
                return LabelEntryAttributeType.BkThing;

            if (type == LabelAttributeType.Concept)
                return LabelEntryAttributeType.BkConcept;

            if (type == LabelAttributeType.Event)
                return LabelEntryAttributeType.BkEvent;

            if (type == LabelAttributeType.TimelineEvent)
                return LabelEntryAttributeType.BkUniversalTimelineEvent;

            if (type == LabelAttributeType.Theme)
                return LabelEntryAttributeType.BkPreachingTheme;

            if (type == LabelAttributeType.Outline)
                return LabelEntryAttributeType.BkThematicOutline;

            if (type == LabelAttributeType.Bible)
                return LabelEntryAttributeType.BibleReference;

            if (type == LabelAttributeType.Lemma)
                return LabelEntryAttributeType.Lemma;

            if (type == LabelAttributeType.WordSense)
                return LabelEntryAttributeType.WordSense;

            if (type == LabelAttributeType.ListTemplate)
                return LabelEntryAttributeType.ListTemplate;

            if (type == LabelAttributeType.ListInstance)
                return LabelEntryAttributeType.ListInstance;

            // Vocabulary is a known contract type with no counterpart in LabelEntryAttributeType,
            // so it is rejected with the same exception as an unrecognized string.
            if (type == LabelAttributeType.Vocabulary)
                throw new ArgumentOutOfRangeException(nameof(type));

            throw new ArgumentOutOfRangeException(nameof(type));
        }

        /// <summary>
        /// Convert a <see cref="LabelEntryAttributeType"/> to a <see cref="LabelAttributeData.Type"/> string.
        /// </summary>
        /// <param name="type">The LabelEntryAttributeType.</param>
        /// <returns>The type.</returns>
        public static string ToLabelAttributeType(LabelEntryAttributeType type)
        {
            // Apart from the three types grouped as None, each case returns the string that
            // ToLabelEntryAttributeType maps back to the same enum value, so those attributes keep
            // their type through a round trip.
            switch (type)
            {
                case LabelEntryAttributeType.Any:
                    return LabelAttributeType.None;

                case LabelEntryAttributeType.String:
                    return LabelAttributeType.String;

                case LabelEntryAttributeType.Number:
                    return LabelAttributeType.Number;

                case LabelEntryAttributeType.Boolean:
                    return LabelAttributeType.Bool;

                case LabelEntryAttributeType.Reference:
                    return LabelAttributeType.Reference;

                case LabelEntryAttributeType.BkPerson:
                    return LabelAttributeType.Person;

                case LabelEntryAttributeType.BkPlace:
                    return LabelAttributeType.Place;

                case LabelEntryAttributeType.BkThing:
                    return LabelAttributeType.Thing;

                case LabelEntryAttributeType.BkConcept:
                    return LabelAttributeType.Concept;

                case LabelEntryAttributeType.BkEvent:
                    return LabelAttributeType.Event;

                case LabelEntryAttributeType.BkUniversalTimelineEvent:
                    return LabelAttributeType.TimelineEvent;

                case LabelEntryAttributeType.BkPreachingTheme:
                    return LabelAttributeType.Theme;

                case LabelEntryAttributeType.BkThematicOutline:
                    return LabelAttributeType.Outline;

                case LabelEntryAttributeType.BibleReference:
                    return LabelAttributeType.Bible;

                case LabelEntryAttributeType.Lemma:
                    return LabelAttributeType.Lemma;

                case LabelEntryAttributeType.WordSense:
                    return LabelAttributeType.WordSense;

                case LabelEntryAttributeType.Date:
                case LabelEntryAttributeType.CulturalConcept:
                case LabelEntryAttributeType.Root:
                    return LabelAttributeType.None;

                case LabelEntryAttributeType.ListTemplate:
                    return LabelAttributeType.ListTemplate;

                case LabelEntryAttributeType.ListInstance:
                    return LabelAttributeType.ListInstance;

                default:
                    // Reached for enum values not listed above, for example an integer cast to
                    // LabelEntryAttributeType.
                    throw new ArgumentOutOfRangeException(nameof(type));
            }
        }

        /// <summary>
        /// Gets the value of <see cref="Lorvinix.Documents.Contracts.Labels.V1.LabelAttributeData.ValidValues"/> for a <see cref="LabelEntryAttribute"/>.
        /// </summary>
        /// <param name="attribute">The LabelEntryAttribute.</param>
        /// <returns>The value of Lorvinix.Documents.Contracts.Labels.V1.LabelAttributeData.ValidValues.</returns>
        public static string GetValidValues(LabelEntryAttribute attribute)
        {
            // The as cast gives null for any attribute that is not a list instance, and the
            // null-conditional access also covers a null attribute, so both cases return null.
            var listInstanceAttribute = attribute as LabelEntryListInstanceAttribute;
            if (listInstanceAttribute?.ValidValues == null)
                return null;

            // Each value is trimmed before joining, so " a" and "b " become "a;b".
            // ParseValidValues splits on the same separator, so a value that itself contains a
            // semicolon comes back as two values.
            return listInstanceAttribute.ValidValues.Select(x => x.Trim()).Join(";");
        }
    }
}
