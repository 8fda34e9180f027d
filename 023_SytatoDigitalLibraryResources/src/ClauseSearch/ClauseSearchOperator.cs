/*
 * Builds the boolean operator nodes of a clause search query tree. And, AndNot and Or join their
 * operands' SQL with INTERSECT, EXCEPT and UNION respectively. Each then wraps the joined text as
 * a subquery, so the result can itself be an operand of another operator. Operands keep their
 * given order.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.ClauseSearch
{
    public abstract class ClauseSearchOperator : ClauseSearchQueryNode
    {
        /// <summary>
        /// The wrapper makes every compound query a single SELECT. Nesting, such as an INTERSECT
        /// inside an outer UNION, then keeps its grouping.
        /// </summary>
        protected const string CompoundSelectWrapper = "SELECT * FROM ({0})";

        internal readonly List<ClauseSearchQueryNode> Operands;

        protected ClauseSearchOperator(ClauseSearchQueryNode leftOperand, ClauseSearchQueryNode rightOperand, params ClauseSearchQueryNode[] additionalOperands)
        {
            if (leftOperand == null)
                throw new System.ArgumentNullException("leftOperand");

            if (rightOperand == null)
                throw new System.ArgumentNullException("rightOperand");

            // Only left and right are checked for null. Extra operands are added after them, and a
            // null params array makes AddRange throw.
            Operands = new List<ClauseSearchQueryNode>(new[] { leftOperand, rightOperand });
            Operands.AddRange(additionalOperands);
        }

        /// <summary>
        /// Constructs a "compound" node that is just a list of operators.  At present, ClauseSearchOperatorAnd is the only
        /// one that takes a compound node, because we need to know the semantics to compose an SQL query.
        /// </summary>
        protected ClauseSearchOperator(IEnumerable<ClauseSearchQueryNode> operands)
        {
            // This path sets no minimum number of operands. A single operand just yields that
            // operand's query, wrapped once.
            Operands = new List<ClauseSearchQueryNode>(operands);
        }
    }

    public class ClauseSearchOperatorAnd : ClauseSearchOperator
    {
        public ClauseSearchOperatorAnd([NotNull] ClauseSearchQueryNode leftOperand, [NotNull] ClauseSearchQueryNode rightOperand, [NotNull] params ClauseSearchQueryNode[] additionalOperands) : base(leftOperand, rightOperand, additionalOperands)
        {
        }
        
        internal ClauseSearchOperatorAnd(IEnumerable<ClauseSearchQueryNode> operands) : base(operands)
        {
        }

        internal override string ComposeSqlQuery()
        {
            return StringUtility.FormatInvariant(CompoundSelectWrapper, StringUtility.Join(Operands.Select(x => x.ComposeSqlQuery()), " INTERSECT "));
        }
    }

    public class ClauseSearchOperatorAndNot : ClauseSearchOperator
    {
        public ClauseSearchOperatorAndNot([NotNull] ClauseSearchQueryNode leftOperand, [NotNull] ClauseSearchQueryNode rightOperand, [NotNull] params ClauseSearchQueryNode[] additionalOperands) : base(leftOperand, rightOperand, additionalOperands)
        {
        }

        internal override string ComposeSqlQuery()
        {
            // The operator is repeated between operands, so operands a, b and c give SELECT * FROM
            // (a EXCEPT b EXCEPT c). That is the first operand minus each of the others, so
            // operand order matters here.
            return StringUtility.FormatInvariant(CompoundSelectWrapper, StringUtility.Join(Operands.Select(x => x.ComposeSqlQuery()), " EXCEPT "));
        }
    }

    public class ClauseSearchOperatorOr : ClauseSearchOperator
    {
        public ClauseSearchOperatorOr([NotNull] ClauseSearchQueryNode leftOperand, [NotNull] ClauseSearchQueryNode rightOperand, [NotNull] params ClauseSearchQueryNode[] additionalOperands) : base(leftOperand, rightOperand, additionalOperands)
        {
        }

        internal override string ComposeSqlQuery()
        {
            return StringUtility.FormatInvariant(CompoundSelectWrapper, StringUtility.Join(Operands.Select(x => x.ComposeSqlQuery()), " UNION "));
        }
    }
}
