using System;
using System.Linq.Expressions;

namespace Sytato.Utility
{
	/// <summary>
	/// Helper methods for expression trees.
	/// </summary>
	public static class ExpressionUtility
	{
		/// <summary>
		/// The name of the property that the expression reads, e.g. "Name" for <c>(Person x) => x.Name</c>.
		/// </summary>
		/// <exception cref="ArgumentException">The expression does not read a property or field.</exception>
		public static string GetPropertyName<TObject, TProperty>(Expression<Func<TObject, TProperty>> expression)
		{
			return GetMemberName(expression.Body);
		}

		/// <summary>
		/// The name of the property that the expression reads, e.g. "Name" for <c>() => this.Name</c>.
		/// </summary>
		/// <exception cref="ArgumentException">The expression does not read a property or field.</exception>
		public static string GetPropertyName<TProperty>(Expression<Func<TProperty>> expression)
		{
			return GetMemberName(expression.Body);
		}

		private static string GetMemberName(Expression body)
		{
			// A value-type property read as object is wrapped in a conversion.
			var unary = body as UnaryExpression;
			if (unary != null && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked))
				body = unary.Operand;

			var member = body as MemberExpression;
			if (member == null)
				throw new ArgumentException("The expression must read a property.", "expression");
			return member.Member.Name;
		}
	}
}
