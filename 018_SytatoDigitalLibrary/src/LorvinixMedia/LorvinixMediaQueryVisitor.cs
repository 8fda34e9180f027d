/*
 * Turns a parsed QueryNode tree into a LorvinixMediaSearchQuery tree of nested term objects. The
 * caller uses the static Visit entry point, which creates a fresh visitor, walks the tree and
 * returns its root. Operator nodes and composite terms call Enter on the way in and Leave on the
 * way out. Leaf terms call VisitTerminal, which adds a TerminalTerm to whatever is current.
 * Proximity, within, pattern and custom nodes return false, so they add nothing. The Enter and
 * Leave calls must stay paired, or operands land in the wrong parent.
 */
using System.Collections.Generic;
using Sytato.SearchEngine;

namespace Sytato.DigitalLibrary.LorvinixMedia
    {
    /// <summary>
    /// Builds a LorvinixMediaSearchQuery tree from a QueryNode tree. m_currentTerm is the node that
    /// receives the next operand; m_terms holds the enclosing operators so Leave can restore them.
    /// </summary>
    internal sealed class LorvinixMediaQueryVisitor : QueryVisitorBase
    {
        private readonly LorvinixMediaSearchQuery m_root;
        private readonly Stack<Operator> m_terms;

        private object /*Operator|LorvinixMediaSearchQuery */ m_currentTerm;

        /// <summary>
        /// A new visitor is used for each call, so stack and current-term state never leak between
        /// queries.
        /// </summary>
        internal static LorvinixMediaSearchQuery Visit(QueryNode root)
            {
            var visitor = new LorvinixMediaQueryVisitor();
            root.Accept(visitor);
            return visitor.m_root;
            }

        private LorvinixMediaQueryVisitor()
            {
            m_terms = new Stack<Operator>();
            m_root = new LorvinixMediaSearchQuery();
            // At the start the root query is current, so the first operator or terminal becomes
            // root.Query.
            m_currentTerm = m_root;
            }

        public override bool Visit(TermQueryNode node)
            {
            // The wrapped term is dispatched to this visitor first, so its terminal is added
            // before the base behaviour runs.
            node.Term.Accept(this);
            return base.Visit(node);
            }

        public override bool VisitEnter(AndQueryNode node)
            {
            Enter(new Operator() { And = new List<LorvinixMediaTerm>() });
            return true;
            }

        public override bool VisitLeave(AndQueryNode node)
            {
            Leave();
            return true;
            }

        public override bool VisitEnter(NotAndQueryNode node)
            {
            // Example for "a and not b": AndNot receives a, then b, giving And = [a, NotTerm{Not =
            // b}].
            Enter(new AndNot());
            return true;
            }

        public override bool VisitLeave(NotAndQueryNode node)
            {
            Leave();
            return true;
            }

        public override bool VisitEnter(OrQueryNode node)
            {
            Enter(new Operator() { Or = new List<LorvinixMediaTerm>() });
            return true;
            }

        public override bool VisitLeave(OrQueryNode node)
            {
            Leave();
            return true;
            }

        public override bool Visit(TextQueryTerm term)
            {
            VisitTerminal(new TerminalTerm() { Term = term.Text });
            return base.Visit(term);
            }

        public override bool Visit(DataTypeReferenceQueryTerm term)
            {
            VisitTerminal(new TerminalTerm() { Reference = term.Reference.SaveToString() });
            return base.Visit(term);
            }

        /// <summary>
        /// A multi-valued term becomes an Or, so any one of its values can match.
        /// </summary>
        public override bool VisitEnter(MultiQueryTerm term)
            {
            Enter(new Operator() { Or = new List<LorvinixMediaTerm>() });
            return base.VisitEnter(term);
            }

        public override bool VisitLeave(MultiQueryTerm term)
            {
            Leave();
            return base.VisitLeave(term);
            }

        public override bool VisitEnter(PhraseQueryTerm term)
            {
            // The terminals visited inside the phrase are appended to PhraseTerm.Phrase, not
            // stored as separate operands.
            Enter(new PhraseTerm());
            return base.VisitEnter(term);
            }

        public override bool VisitLeave(PhraseQueryTerm term)
            {
            Leave();
            return base.VisitLeave(term);
            }

        public override bool VisitEnter(AndEqualsQueryTerm node)
            {
            Enter(new Operator() { And = new List<LorvinixMediaTerm>() });
            return base.VisitEnter(node);
            }

        public override bool VisitLeave(AndEqualsQueryTerm term)
            {
            Leave();
            return base.VisitLeave(term);
            }

        public override bool VisitEnter(NotEqualsQueryTerm term)
            {
            Enter(new AndNot());
            return base.VisitEnter(term);
            }

        public override bool VisitLeave(NotEqualsQueryTerm term)
            {
            Leave();
            return true;
            }

        // Lorvinix Media queries do not support proximity or within queries.
        public override bool VisitEnter(ProximityQueryNode node)
            {
            return false;
            }

        public override bool VisitEnter(WithinQueryNode node)
            {
            return false;
            }

        public override bool VisitLeave(ProximityQueryNode node)
            {
            return false;
            }

        public override bool VisitLeave(WithinQueryNode node)
            {
            return false;
            }

        public override bool Visit(DataTypeReferencePatternQueryTerm term)
            {
            return false;
            }

        public override bool Visit(CustomQueryTerm term)
            {
            return false;
            }

        public override bool Visit(ExtensionQueryTerm term)
            {
            // For a field term, a FieldTerm is made current while the inner term is visited, so
            // whatever that term produces is stored in Field.Query. Leave then restores the
            // enclosing operator.
            MediaFieldExtensionQueryTerm fieldTerm = term as MediaFieldExtensionQueryTerm;
            if (fieldTerm != null)
                {
                Enter(new FieldTerm(fieldTerm.Name));
                fieldTerm.Term.Accept(this);
                Leave();
                return true;
                }

            MediaEqualsExtensionQueryTerm equalsTerm = term as MediaEqualsExtensionQueryTerm;
            if (equalsTerm != null)
                {
                // The equals operator keeps only a TerminalTerm operand. If the inner term
                // produces anything else, Equal becomes null.
                Enter(new LorvinixMediaEqualsOperator());
                equalsTerm.Term.Accept(this);
                Leave();
                return true;
                }

            // Any other extension term is not translated.
            return false;
            }

        void Enter(Operator newOperator)
            {
            // The enclosing operator is pushed only when the new operator is nested inside another
            // one. At the top level the new operator replaces root.Query and nothing is pushed.
            if (m_currentTerm is Operator)
                {
                ((Operator)m_currentTerm).AddOperand(newOperator);
                m_terms.Push((Operator)m_currentTerm);
                }
            else
                {
                ((LorvinixMediaSearchQuery)m_currentTerm).Query = newOperator;
                }

            m_currentTerm = newOperator;
            }

        /// <summary>
        /// The terminal never becomes current, so later siblings still go to the same parent. At
        /// the top level a terminal replaces root.Query.
        /// </summary>
        void VisitTerminal(LorvinixMediaTerm terminal)
            {
            if (m_currentTerm is Operator)
                {
                ((Operator)m_currentTerm).AddOperand(terminal);
                }
            else
                {
                ((LorvinixMediaSearchQuery)m_currentTerm).Query = terminal;
                }
            }

        /// <summary>
        /// Example for "a and (b or c)": the Or is added to the And and the And is pushed. Leaving
        /// the Or pops the And back. Leaving the And finds the stack empty, so the current term
        /// stays as it is.
        /// </summary>
        void Leave()
            {
            if (m_terms.Count > 0)
                m_currentTerm = m_terms.Pop();
            }

        internal class LorvinixMediaSearchQuery
            {
            public LorvinixMediaTerm Query { get; set; }
            }

        internal abstract class LorvinixMediaTerm
            {
            }

        internal class NotTerm : LorvinixMediaTerm
            {
            public LorvinixMediaTerm Not { get; set; }
            }

        internal class Operator : LorvinixMediaTerm
            {
            public List<LorvinixMediaTerm> And { get; set; }
            public List<LorvinixMediaTerm> Or { get; set; }
            /// <summary>
            /// And takes precedence if both lists are set. If neither is set, the operand is
            /// dropped.
            /// </summary>
            public virtual void AddOperand(LorvinixMediaTerm term)
                {
                if (And != null)
                    And.Add(term);
                else if (Or != null)
                    Or.Add(term);
                }
            }

        internal class FieldTerm : Operator
            {
            readonly LorvinixMediaField m_field;

            public FieldTerm(string field)
                {
                m_field = new LorvinixMediaField() { Name = field };
                }

            public LorvinixMediaField Field { get { return m_field; } }

            /// <summary>
            /// A field holds a single query. Each call overwrites Field.Query, so only the last
            /// operand is kept, and the FieldTerm's own And and Or lists stay null.
            /// </summary>
            public override void AddOperand(LorvinixMediaTerm term)
                {
                Field.Query = term;
                }
            }

        internal class LorvinixMediaEqualsOperator : Operator
            {
            public TerminalTerm Equal { get; set; }

            public override void AddOperand(LorvinixMediaTerm term)
                {
                Equal = term as TerminalTerm;
                }
            }

        internal class LorvinixMediaField : LorvinixMediaTerm
            {
            public string Name { get; set; }
            public LorvinixMediaTerm Query { get; set; }
            }

        internal class TerminalTerm : LorvinixMediaTerm
            {
            public string Term { get; set; }
            public string Reference { get; set; }
            }

        internal class PhraseTerm : Operator
            {
            string m_phrase;

            public string Phrase
                {
                get { return m_phrase; }
                }

            /// <summary>
            /// m_phrase starts as null, and string concatenation treats null as empty, so adding
            /// "red" then "car" gives " red car" with a leading space. Non-terminal operands are
            /// ignored.
            /// </summary>
            public override void AddOperand(LorvinixMediaTerm term)
                {
                if (term is TerminalTerm)
                    m_phrase += " " + ((TerminalTerm)term).Term;
                }
            }

        internal class AndNot : Operator
            {
            /// <summary>
            /// The first operand is the positive term, and each later operand is wrapped in a
            /// NotTerm.
            /// </summary>
            public override void AddOperand(LorvinixMediaTerm term)
                {
                if (And == null)
                    {
                    And = new List<LorvinixMediaTerm>();
                    And.Add(term);
                    }
                else
                    {
                    And.Add(new NotTerm() { Not = term });
                    }
                }
            }
        }
    }
