/*
 * Opens a milestone span as an inline-start element with no data of its own;
 * RichTextReferenceMilestoneStart derives from it, so a change here also reaches that class.
 */
namespace Sytato.DataTypes.RichText
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.ComponentModel;
	using global::System.Globalization;
	using global::System.Xml;
	using global::System.Xml.Serialization;
	using global::Sytato.DataTypes;
	using global::Sytato.RichText;
	using global::System.Text;
	using global::System.Collections.ObjectModel;
	using global::Sytato.Utility;
	using global::System.Linq;
	[global::System.CodeDom.Compiler.GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public class RichTextMilestoneStart : RichTextInlineStart
	{
		public RichTextMilestoneStart()
		{
		}

		protected RichTextMilestoneStart(RichTextMilestoneStart elem)
			: base(elem)
		{
		}

		/// <summary>
		/// Builds the copy through the copy constructor, which hands all state to the base class.
		/// </summary>
		protected override RichTextElement CloneCore()
		{
			return new RichTextMilestoneStart(this);
		}

		protected override string XmlName
		{
			get { return "MilestoneStart"; }
		}
	}
}
