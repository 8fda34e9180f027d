/*
 * Abstract base for resource lists of several kinds, and the factory that rebuilds them from a
 * ParametersDictionary. LoadFromParametersDictionary reads the kind name stored under the empty
 * key, parses it case-insensitively and passes the whole dictionary to the matching subclass
 * constructor, which reads its own entries. Subclasses supply Kind, ToParametersDictionary and the
 * kind-specific part of equivalence. The base class runs the null and kind checks first.
 */
using System;
using Sytato.Utility;

namespace Lorvinix.InterlinearDocumentServices.ResourceLists
{
    public abstract class ResourceList
        :
            IHasEquivalence<ResourceList>
    {
        public static ResourceList LoadFromParametersDictionary(ParametersDictionary parametersDictionary)
        {
            string kindString;
            // A missing kind entry throws before any parsing.
            if (!parametersDictionary.TryGetValue("", out kindString))
                throw new ArgumentException("parametersDictionary must contain a Kind.", "parametersDictionary");

            // Matching ignores case, so "all", "All" and "ALL" all select AllResourceList.
            var kind = EnumUtility.Parse<ResourceListKind>(kindString, CaseSensitivity.CaseInsensitive);
            switch (kind)
            {
                case ResourceListKind.All:
                    return new AllResourceList(parametersDictionary);

                case ResourceListKind.ByDataType:
                    return new ByDataTypeResourceList(parametersDictionary);

                case ResourceListKind.Collection:
                    return new CollectionResourceList(parametersDictionary);

                case ResourceListKind.Composite:
                    return new CompositeResourceList(parametersDictionary);

                case ResourceListKind.GroupedText:
                    return new GroupedTextResourceList(parametersDictionary);

                case ResourceListKind.Multiple:
                    return new MultipleResourceList(parametersDictionary);

                case ResourceListKind.MyContent:
                    return new MyContentResourceList(parametersDictionary);

                case ResourceListKind.Open:
                    return new OpenResourceList(parametersDictionary);

                case ResourceListKind.Single:
                    return new SingleResourceList(parametersDictionary);

                case ResourceListKind.Top:
                    return new TopResourceList(parametersDictionary);

                // Reached for any parsed ResourceListKind value that has no case above.
                default:
                    throw new ArgumentException("Kind must be a valid kind of ResourceList.", "parametersDictionary");
            }
        }

        /// <summary>
        /// A null or differently-kinded list returns false without calling the subclass, so
        /// IsEquivalentToCore receives a non-null list of the same kind.
        /// </summary>
        public bool IsEquivalentTo(ResourceList other)
        {
            return
                other != null &&
                other.Kind == this.Kind &&
                this.IsEquivalentToCore(other);
        }

        public abstract ParametersDictionary ToParametersDictionary();

        public abstract ResourceListKind Kind { get; }

        protected abstract bool IsEquivalentToCore(ResourceList other);

        /// <summary>
        /// Protected, so instances come only from subclasses.
        /// </summary>
        protected ResourceList()
        {
        }
    }
}
