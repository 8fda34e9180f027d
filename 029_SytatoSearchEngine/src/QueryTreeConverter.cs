/*
 * Walks a query tree as a visitor and builds a matching tree of search result readers, using a
 * stack of State frames. Entering an operator node or a compound term pushes a frame, children
 * append their readers or processed terms to the top frame, and leaving pops the frame and
 * combines its contents into one reader or processed term added to the parent frame. A term node
 * pushes its own frame, visits the term tree below it to get exactly one processed term, and wraps
 * that term's reader. Every visit checks the processor for cancellation, directly or through a
 * helper, and returns false when it is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility.Logging;
using Sytato.Utility;
using Sytato.Utility.Threading;


namespace Sytato.SearchEngine
{
	internal sealed class QueryTreeConverter : IQueryNodeVisitor, IQueryTermVisitor
	{
		private static readonly Logger Log = LogManager.GetLogger("QueryTreeConverter");

		/// <summary>
		/// The constructor performs the whole conversion: it pushes the root frame that collects
		/// the single top-level reader, then visits the tree, so the result is on the stack when
		/// construction returns.
		/// </summary>
		private QueryTreeConverter(QueryProcessor processor, QueryNode nodeRoot)
		{
			m_processor = processor;
			m_stackState = new Stack<State>();

			this.PushState();
			nodeRoot.Accept(this);
		}

		/// <summary>
		/// Returns the reader built for the root, or null when the processor was canceled.
		/// </summary>
		public static SearchResultReader ConvertQueryTreeToProcessorTree(QueryProcessor processor, QueryNode nodeRoot)
		{
			QueryTreeConverter converter = new QueryTreeConverter(processor, nodeRoot);

			SearchResultReader reader = null;

			// Cancellation is checked again because a cancel during traversal can leave partly
			// filled frames at any depth; without a cancel, only the root frame remains.
			if (!processor.IsCanceled())
			{
				// make sure there was enough stuff on the stack
				Verify.IsTrue(converter.m_stackState.Count == 1);

				// get the first element, and note that the stack shouldn't contain
				// any processed terms at this point
				State state = converter.m_stackState.Pop();
				// The root frame must hold exactly one reader, the one added by the tree's top
				// node; a root that produced none or several fails here.
				Verify.IsTrue(state.ReaderList.Count == 1);

				reader = state.ReaderList[0];
			}
			else
			{
				// we need to clean up all of the readers left on the stack, because
                // they have been detatched from the query processor and will never
				// get cleaned up without this
				while (converter.m_stackState.Count > 0)
				{
					State state = converter.m_stackState.Pop();

					foreach (ProcessedTerm term in state.ProcessedTermList)
					{
						term.Cancel();
						term.Dispose();
					}

					foreach (SearchResultReader r in state.ReaderList)
						r.Dispose();
				}
			}

			return reader;
		}


		// IQueryNodeVisitor implementation
		bool IQueryNodeVisitor.VisitEnter(AndQueryNode node)
		{
			// Every operator node opens a frame on entry; the matching VisitLeave pops it and
			// combines the readers its children added, in the order they were visited.
			return this.VisitEnterNode();
		}

		bool IQueryNodeVisitor.VisitEnter(NotAndQueryNode node)
		{
			return this.VisitEnterNode();
		}

		bool IQueryNodeVisitor.VisitEnter(IntersectsQueryNode node)
		{
			return this.VisitEnterNode();
		}

		bool IQueryNodeVisitor.VisitEnter(NotIntersectsQueryNode node)
		{
			return this.VisitEnterNode();
		}

		bool IQueryNodeVisitor.VisitEnter(NotProximityQueryNode node)
		{
			return this.VisitEnterNode();
		}

		bool IQueryNodeVisitor.VisitEnter(NotWithinQueryNode node)
		{
			return this.VisitEnterNode();
		}

		bool IQueryNodeVisitor.VisitEnter(OrQueryNode node)
		{
			return this.VisitEnterNode();
		}

		bool IQueryNodeVisitor.VisitEnter(ProximityQueryNode node)
		{
			return this.VisitEnterNode();
		}

		bool IQueryNodeVisitor.VisitEnter(WithinQueryNode node)
		{
			return this.VisitEnterNode();
		}

		bool IQueryNodeVisitor.VisitLeave(AndQueryNode node)
		{
			return this.VisitLeaveNode((list) =>
				new OperatorAndSearchResultReader(list)
			);
		}

		bool IQueryNodeVisitor.VisitLeave(NotAndQueryNode node)
		{
			return this.VisitLeaveNode((list) =>
				new OperatorAndNotSearchResultReader(list)
			);
		}

		bool IQueryNodeVisitor.VisitLeave(IntersectsQueryNode node)
		{
			return this.VisitLeaveNode((list) =>
				new OperatorIntersectsSearchResultReader(list)
			);
		}

		bool IQueryNodeVisitor.VisitLeave(NotIntersectsQueryNode node)
		{
			// The same reader type serves NotIntersects and NotWithin; the flag is false here and
			// true for NotWithin.
			return this.VisitLeaveNode((list) =>
				new OperatorNotIntersectsSearchResultReader(list, false)
			);
		}

		bool IQueryNodeVisitor.VisitLeave(NotProximityQueryNode node)
		{
			// Proximity readers take the node's direction and distances along with the child
			// readers.
			return this.VisitLeaveNode((list) =>
				new OperatorNotProximitySearchResultReader(node.Direction, node.Distances, list)
			);
		}

		bool IQueryNodeVisitor.VisitLeave(NotWithinQueryNode node)
		{
			return this.VisitLeaveNode((list) =>
				new OperatorNotIntersectsSearchResultReader(list, true)
			);
		}

		bool IQueryNodeVisitor.VisitLeave(OrQueryNode node)
		{
			// OR builds its reader through a factory method instead of a constructor.
			return this.VisitLeaveNode((list) =>
				OperatorOrSearchResultReader.Create(list)
			);
		}

		bool IQueryNodeVisitor.VisitLeave(ProximityQueryNode node)
		{
			return this.VisitLeaveNode((list) =>
				new OperatorProximitySearchResultReader(node.Direction, node.Distances, list)
			);
		}

		bool IQueryNodeVisitor.VisitLeave(WithinQueryNode node)
		{
			return this.VisitLeaveNode((list) =>
				new OperatorWithinHitsSearchResultReader(list)
			);
		}

		bool IQueryNodeVisitor.Visit(TermQueryNode node)
		{
			if (m_processor.IsCanceled())
				return false;

			// The returned index identifies this term to the processor; the wrapper reader created
			// below reports hit weight under it.
			int nTermIndex = m_processor.AddTerm(node);

			// The private frame collects the single processed term produced by the term tree
			// below, and m_nodeTerm lets leaf term visitors pass this node to the processor's
			// matching methods.
			this.PushState();
			m_nodeTerm = node;

			node.Term.Accept(this);

			m_nodeTerm = null;

			// On cancellation the frame is left on the stack, so the cleanup in
			// ConvertQueryTreeToProcessorTree disposes whatever it holds.
			if (m_processor.IsCanceled())
				return false;

			State state = this.PopState();
			Verify.IsTrue(state.ProcessedTermList.Count == 1);
            // The processed term is disposed only after its reader has been created and wrapped.
            SearchResultReader reader = state.ProcessedTermList[0].CreateReader();
            this.SetOutputReader(new TermQueryNodeSearchResultReader(m_processor, nTermIndex, reader));
			state.ProcessedTermList[0].Dispose();

            // The result count stored for the term is the inner reader's default document section
            // count, not a hit count.
            m_processor.SetTermResultCount(node, reader.GetDefaultDocumentSectionCount());

			return true;
		}

		bool IQueryNodeVisitor.Visit(CustomQueryNode node)
		{
			if (m_processor.IsCanceled())
				return false;

			int nTermIndex = m_processor.AddTerm(node);

			// Custom nodes build their reader directly, without a term tree or a frame of their
			// own.
			SearchResultReader reader = node.CreateReader(m_processor.CreateQueryData(), m_processor.CreateIndexServices(), m_processor.GetTermId(node));
			this.SetOutputReader(new TermQueryNodeSearchResultReader(m_processor, nTermIndex, reader));

			return true;
		}


		// IQueryTermVisitor implementation
		bool IQueryTermVisitor.VisitEnter(MultiQueryTerm term)
		{
			// Compound terms open a frame that collects the processed terms of their children.
			return this.VisitEnterTerm();
		}

		bool IQueryTermVisitor.VisitEnter(PhraseQueryTerm term)
		{
			return this.VisitEnterTerm();
		}

		bool IQueryTermVisitor.VisitEnter(AndEqualsQueryTerm term)
		{
			return this.VisitEnterTerm();
		}

		bool IQueryTermVisitor.VisitEnter(NotEqualsQueryTerm term)
		{
			return this.VisitEnterTerm();
		}

		bool IQueryTermVisitor.VisitEnter(AndQueryTerm term)
		{
			return this.VisitEnterTerm();
		}

		bool IQueryTermVisitor.VisitEnter(IntersectsQueryTerm term)
		{
			return this.VisitEnterTerm();
		}

		bool IQueryTermVisitor.VisitLeave(AndQueryTerm term)
		{
			return this.VisitLeaveTerm((terms) =>
				new SearchResultReaderProcessedTerm(new OperatorAndSearchResultReader(terms.Select((t) => { return t.CreateReader(); })))
			);
		}

		bool IQueryTermVisitor.VisitLeave(IntersectsQueryTerm term)
		{
			return this.VisitLeaveTerm((terms) =>
				new SearchResultReaderProcessedTerm(new OperatorIntersectsSearchResultReader(terms.Select((t) => { return t.CreateReader(); })))
			);
		}


		bool IQueryTermVisitor.VisitLeave(MultiQueryTerm term)
		{
			// Multi terms use CreateReaders, so one child processed term can contribute several
			// readers, all combined by an OR that uses the processor's field manager and work
			// state.
			return this.VisitLeaveTerm((terms) =>
				new SearchResultReaderProcessedTerm(SearchResultReader.CreateOr(terms.SelectMany((t) => { return t.CreateReaders(); }), m_processor.FieldManager, m_processor.WorkState))
			);
		}

		bool IQueryTermVisitor.VisitLeave(PhraseQueryTerm term)
		{
			return this.VisitLeaveTerm((terms) =>
				new SearchResultReaderProcessedTerm(new PhraseSearchResultReader(terms.Select((t) => { return t.CreateReader(); })))
			);
		}

		bool IQueryTermVisitor.VisitLeave(AndEqualsQueryTerm term)
		{
			return this.VisitLeaveTerm((terms) =>
				new SearchResultReaderProcessedTerm(new OperatorAndEqualsSearchResultReader(terms.Select((t) => { return t.CreateReader(); })))
			);
		}

		bool IQueryTermVisitor.VisitLeave(NotEqualsQueryTerm term)
		{
			return this.VisitLeaveTerm((terms) =>
				new SearchResultReaderProcessedTerm(new OperatorNotEqualsSearchResultReader(terms.Select((t) => { return t.CreateReader(); })))
			);
		}

		bool IQueryTermVisitor.Visit(TextQueryTerm term)
		{
			// Leaf terms are matched against the enclosing term node set in Visit(TermQueryNode).
			return this.VisitTerm(() =>
				m_processor.FindMatchingTextTerms(m_nodeTerm, term)
			);
		}

		bool IQueryTermVisitor.Visit(DataTypeReferenceQueryTerm term)
		{
			return this.VisitTerm(() =>
				m_processor.FindMatchingDataTypeReferenceTerms(m_nodeTerm, term)
			);
		}

		bool IQueryTermVisitor.Visit(DataTypeReferencePatternQueryTerm term)
		{
			return this.VisitTerm(() =>
				m_processor.FindMatchingDataTypeReferencePatternTerms(m_nodeTerm, term)
			);
		}

		bool IQueryTermVisitor.Visit(CustomQueryTerm term)
		{
			return this.VisitTerm(() =>
                new SearchResultReaderProcessedTerm(term.CreateReader(m_processor.CreateQueryData(), m_processor.CreateIndexServices(), m_processor.GetTermId(m_nodeTerm)))
			);
		}

		bool IQueryTermVisitor.Visit(ExtensionQueryTerm term)
		{
			// Label extensions are rewritten as data type reference pattern terms and visited
			// through that path.
			LabelExtensionQueryTerm labelExtension = term as LabelExtensionQueryTerm;
			if (labelExtension != null)
				return ((IQueryTermVisitor)this).Visit(new DataTypeReferencePatternQueryTerm(labelExtension.Pattern, labelExtension.Fields, labelExtension.Markup));

			// Any other extension term, after a warning for raw ones, adds an empty reader so the
			// parent frame still receives one processed term.
			RawExtensionQueryTerm rawExtension = term as RawExtensionQueryTerm;
			if (rawExtension != null)
				Log.Warn("Unprocessed extension query term found in tree: {{{0} {1}}}", rawExtension.Name, rawExtension.Data);

			return this.VisitTerm(() =>
				new SearchResultReaderProcessedTerm(new EmptySearchResultReader())
			);
		}

		// private methods
		private bool VisitEnterNode()
		{
			if (m_processor.IsCanceled())
				return false;

			this.PushState();
			return true;
		}

		/// <summary>
		/// Pops the frame pushed by VisitEnterNode and adds the combined reader to the frame below
		/// it.
		/// </summary>
		private bool VisitLeaveNode(Func<IList<SearchResultReader>, SearchResultReader> fnCreateReader)
		{
			if (m_processor.IsCanceled())
				return false;

			State state = this.PopState();
			this.SetOutputReader(fnCreateReader(state.ReaderList));

            return true;
		}

		private bool VisitEnterTerm()
		{
			if (m_processor.IsCanceled())
				return false;

			this.PushState();
			return true;
		}

		/// <summary>
		/// Needs at least one child processed term; the children are disposed as soon as the
		/// factory returns, so the factory must take everything it needs from them before
		/// returning.
		/// </summary>
		private bool VisitLeaveTerm(Func<List<ProcessedTerm>, ProcessedTerm> fnCreateProcessedTerm)
		{
			if (m_processor.IsCanceled())
				return false;

			State state = this.PopState();
			Verify.IsTrue(state.ProcessedTermList.Count > 0);
			this.SetOutputProcessedTerm(fnCreateProcessedTerm(state.ProcessedTermList));

			foreach (var pTerm in state.ProcessedTermList)
			{
				pTerm.Dispose();
			}

			return true;
		}

		/// <summary>
		/// Adds a leaf's processed term to the top frame, which belongs to the enclosing compound
		/// term or term node.
		/// </summary>
		private bool VisitTerm(Func<ProcessedTerm> fnCreateTerms)
		{
			if (m_processor.IsCanceled())
				return false;

			this.SetOutputProcessedTerm(fnCreateTerms());

			return true;
		}

		private void PushState()
		{
			m_stackState.Push(new State());
		}

		private State PopState()
		{
			return m_stackState.Pop();
		}

		/// <summary>
		/// Outputs always go to the top frame, which belongs to the parent of the node being
		/// visited.
		/// </summary>
		private void SetOutputReader(SearchResultReader reader)
		{
			m_stackState.Peek().ReaderList.Add(reader);
		}

		private void SetOutputProcessedTerm(ProcessedTerm processedTerm)
		{
			m_stackState.Peek().ProcessedTermList.Add(processedTerm);
		}

		/// <summary>
		/// One stack frame: readers built by operator children and processed terms built by term
		/// children.
		/// </summary>
		private class State
		{
			public State()
			{
				m_listReaders = new List<SearchResultReader>();
				m_listProcessedTerms = new List<ProcessedTerm>();
			}

			public List<SearchResultReader> ReaderList
			{
				get { return m_listReaders; }
			}

			public List<ProcessedTerm> ProcessedTermList
			{
				get { return m_listProcessedTerms; }
			}

			private readonly List<SearchResultReader> m_listReaders;
			private readonly List<ProcessedTerm> m_listProcessedTerms;
		}

		private readonly Stack<State> m_stackState;
		private readonly QueryProcessor m_processor;
		/// <summary>
		/// Set only while a term node's term tree is being visited, and cleared afterwards; leaf
		/// term visitors read it.
		/// </summary>
		private TermQueryNode m_nodeTerm;
	}
}
