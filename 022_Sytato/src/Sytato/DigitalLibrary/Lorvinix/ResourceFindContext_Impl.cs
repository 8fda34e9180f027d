/*
 * Two classes carry a find outcome in one of two forms: a text range, or a pair of display and
 * index locations. Which constructor was used decides the form, and HasFoundLocation reports it.
 * Callers should check HasFoundLocation before calling the location getters, because those read
 * Value from a nullable field and throw when it is unset.
 */
namespace Sytato.DigitalLibrary.Lorvinix
{
    internal class LorvinixResourceFindResult : ResourceFindResult
    {
        public LorvinixResourceFindResult(bool bSuccess, LorvinixResourceTextRange tr) :
            base(bSuccess)
        {
            m_tr = tr;
        }
        public LorvinixResourceFindResult(bool bSuccess, ResourceLocation locDisplay, ResourceLocation locIndex) :
            base(bSuccess)
        {
            m_locDisplay = locDisplay;
            m_locIndex = locIndex;
        }
        /// <summary>
        /// True only for an object built with the location constructor. The text-range constructor
        /// leaves both locations null, so this returns false even when the range passed in was
        /// null.
        /// </summary>
        internal bool HasFoundLocation()
        {
            return m_tr == null && m_locDisplay != null && m_locIndex != null;
        }
        internal ResourceLocation GetDisplayLocation()
        {
            // Throws InvalidOperationException for an object built with the text-range
            // constructor.
            return this.m_locDisplay.Value;
        }
        internal ResourceLocation GetIndexLocation()
        {
            return this.m_locIndex.Value;
        }
        internal LorvinixResourceTextRange GetTextRange()
        {
            // Null for an object built with the location constructor.
            return m_tr;
        }

        private LorvinixResourceTextRange m_tr;
        private ResourceLocation? m_locDisplay;
        private ResourceLocation? m_locIndex;
    } ;
    /// <summary>
    /// Mirrors the result's two forms for the search in progress, and also passes the search text
    /// and direction to the base.
    /// </summary>
    internal class LorvinixResourceFindWorkState : ResourceFindWorkState
    {
        public LorvinixResourceFindWorkState(string strText, TextDirection direction, LorvinixResourceTextRange tr)
            : base(strText, direction)
        {
            m_tr = tr;
        }
        public LorvinixResourceFindWorkState(string strText, TextDirection direction, ResourceLocation locDisplay, ResourceLocation locIndex)
           : base(strText, direction)
        {
            m_locDisplay = locDisplay;
            m_locIndex = locIndex;
        }
        internal bool HasFoundLocation()
        {
            return m_tr == null && m_locDisplay != null && m_locIndex != null;
        }
        internal ResourceLocation GetDisplayLocation()
        {
            return this.m_locDisplay.Value;
        }
        internal ResourceLocation GetIndexLocation()
        {
            return this.m_locIndex.Value;
        }
        internal LorvinixResourceTextRange GetTextRange()
        {
            return m_tr;
        }

        private LorvinixResourceTextRange m_tr;
        private ResourceLocation? m_locDisplay;
        private ResourceLocation? m_locIndex;
    }
}
