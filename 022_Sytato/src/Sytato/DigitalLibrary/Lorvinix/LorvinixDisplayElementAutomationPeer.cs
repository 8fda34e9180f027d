/*
 * Exposes the book display element to UI automation as a Document control whose name is the
 * resource id of the display model it was given.
 */
namespace Sytato.DigitalLibrary.Lorvinix
{
    using System.Windows.Automation.Peers;

    /// <summary>
    /// The automation peer of a book display: a document named by its resource's id.
    /// </summary>
    internal sealed class LorvinixDisplayElementAutomationPeer : FrameworkElementAutomationPeer
    {
        private readonly LorvinixResourceDisplayModel m_model;

        public LorvinixDisplayElementAutomationPeer(LorvinixDisplayElement owner, LorvinixResourceDisplayModel model)
            : base(owner)
        {
            m_model = model;
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Document;
        }

        protected override string GetClassNameCore()
        {
            return "LorvinixDisplayElement";
        }

        protected override string GetNameCore()
        {
            // With no model, or a model without a resource, the name falls back to the framework's
            // default for the element.
            return m_model != null && m_model.Resource != null ? m_model.Resource.ResourceId : base.GetNameCore();
        }
    }
}
