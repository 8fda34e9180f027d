namespace Sytato.DataTypes.Specific
{
	/// <summary>
	/// Localizes the class and property names of label references; a <see cref="LabelReferencePattern"/> may carry one.
	/// </summary>
	public interface ILabelReferenceLocalizer
	{
	}
}
