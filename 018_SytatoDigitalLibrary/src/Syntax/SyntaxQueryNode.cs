/*
 * Abstract node of the query syntax tree. Each node carries a name and an arbitrary container
 * object, both stored through SetPropertyField under their name constants, and each subclass
 * supplies its own query options through GetQueryOptions.
 */
#region Using Directives

using System;

using Sytato.Utility;
using Sytato.Utility.Windows;
using System.Linq.Expressions;


#endregion

namespace Sytato.DigitalLibrary.Syntax
{
	/// <since>5.0.24</since>
	[ObjectiveCVisible]
	public abstract class SyntaxQueryNode : TreeNode<SyntaxQueryNode>
	{
		/// <since>9.7</since>
		public static readonly string NameProperty = ExpressionUtility.GetPropertyName((SyntaxQueryNode x) => x.Name);
		/// <since>9.7</since>
		public static readonly string ContainerProperty = ExpressionUtility.GetPropertyName((SyntaxQueryNode x) => x.Container);

		private String m_strName;
		private Object m_objContainer;
		
		/// <since>5.0.25</since>
		public abstract SyntaxQueryOptions GetQueryOptions();

		/// <since>5.0.23</since>
		protected SyntaxQueryNode(String strName)
		{
			// Goes through the property setter, so the initial name is stored the same way as any
			// later change.
			this.Name = strName;
		}

		/// <since>5.0.24</since>
		public String Name
		{
			get
			{
				return m_strName;
			}

			set
			{
				this.SetPropertyField(NameProperty, value, ref m_strName);
			}
		}

		/// <since>9.0</since>
		public Object Container
		{
			get
			{
				return m_objContainer;
			}

			set
			{
				this.SetPropertyField(ContainerProperty, value, ref m_objContainer);
			}
		}
	}
}
