/*
 * Ends a milestone span as an inline-end element with no data of its own, so cloning and
 * serialization rest on the base class apart from the XML name it reports.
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
	public class RichTextMilestoneEnd : RichTextInlineEnd
	{
		public RichTextMilestoneEnd()
		{
		}

		protected RichTextMilestoneEnd(RichTextMilestoneEnd elem)
			: base(elem)
		{
		}

		/// <summary>
		/// Cloning through the protected copy constructor keeps the result's exact type.
		/// </summary>
		protected override RichTextElement CloneCore()
		{
			return new RichTextMilestoneEnd(this);
		}

		protected override string XmlName
		{
			get { return "MilestoneEnd"; }
		}
	}
}
