namespace Sytato.Utility.WikiParser
{
    public abstract class WikiRelationshipTypeResolver
    {
        protected WikiRelationshipTypeResolver()
        {
        }

        /// <summary>
        /// Gets a <see cref="WikiRelationshipType"/> for a current relationship type name.
        /// </summary>
        /// <param name="strRelationshipName">Name of the relationship.</param>
        /// <returns>A valid <see cref="WikiRelationshipType"/> value.</returns>
        public abstract WikiRelationshipType GetRelationshipType(string strRelationshipName);
    }

    public class DefaultWikiRelationshipTypeResolver : WikiRelationshipTypeResolver
    {
        public const WikiRelationshipValueType DefaultValueType = WikiRelationshipValueType.Page;

        /// <summary>
        /// Every name maps to a Page-valued type with no RDF type, description or page.
        /// </summary>
        public override WikiRelationshipType GetRelationshipType(string strRelationshipName)
        {
            return new WikiRelationshipType(strRelationshipName, DefaultValueType, null, null, null);
        }
    }
}
