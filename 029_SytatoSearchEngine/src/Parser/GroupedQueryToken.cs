namespace Sytato.SearchEngine.Parser {
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Diagnostics;
  using System.Linq;
  using System.Text.RegularExpressions;

  using Sytato.Globalization;
  using Sytato.Utility;

  using LocalizedResources;

  internal sealed class GroupedQueryToken : QueryToken {
    public GroupedQueryToken (string strQuery, List<QueryToken> listTokens, bool hasImpliedEnd) : base (new StringSegment (strQuery)) {
      m_parseState = QueryParser.ParseState.None;
      m_listTokens = listTokens;
      m_hasImpliedEnd = hasImpliedEnd;
    }

    public GroupedQueryToken (QueryParser.ParseState parseState, StringSegment segQuery, List<QueryToken> listTokens, bool hasImpliedEnd)
      : base (segQuery) {
      m_parseState = parseState;
      m_listTokens = listTokens;
      m_hasImpliedEnd = hasImpliedEnd;
    }

    /// <summary>
    /// The token's text runs from the start of segQuery through the end of segEndGroup, so the
    /// closing delimiter is part of this token's segment. For example, offsets 10 (segQuery) and 24
    /// (segEndGroup, length 1) give a substring of length 15.
    /// </summary>
    public GroupedQueryToken (QueryParser.ParseState parseState, StringSegment segQuery, StringSegment segEndGroup, List<QueryToken> listTokens, bool hasImpliedEnd)
      : base (segQuery.Substring (0, segEndGroup.Offset + segEndGroup.Length - segQuery.Offset)) {
      m_parseState = parseState;
      m_listTokens = listTokens;
      m_hasImpliedEnd = hasImpliedEnd;
    }

    public bool GroupQueryTokensWithFields (HashSet<string> fields) {
      var fQueryChanged = false;

      for (int i = 0; i < m_listTokens.Count; i++) {
        QueryToken token = m_listTokens[i];

        if (token is GroupedQueryToken) {
          var fQueryTokensAdded = ((GroupedQueryToken) token).GroupQueryTokensWithFields (fields);

          // The implied end moves up only when the nested group changed at its last position. A
          // change at any other position leaves later siblings after it.
          if (fQueryTokensAdded && i == m_listTokens.Count - 1) {
            // If the query tokens were added at the end of this grouped query token, then this query token's search expression
            // will take care of the implied end, and this query token will set it's implied end of phrase flag to true.
            fQueryChanged = true;
            m_hasImpliedEnd = true;
          }
        } else if (token.QuerySegment.ToString () == ":" && i != 0 && i < m_listTokens.Count - 1 && IsFollowingChildContiguous (i - 1) && IsFollowingChildContiguous (i)) {
          // This is a colon operator in the middle of the query and both the query tokens
          // before and after the colon touch the colon operator (they are contiguous).
          if (fields.Contains (m_listTokens[i - 1].QuerySegment.ToString ())) {
            // If we're here, then the token before the colon operator is one of our custom fields.
            if (i < m_listTokens.Count - 2) {
              // If there are more tokens after the colon operator, then we turn that bit into its own grouped query token.
              var listTokens = m_listTokens.GetRange (i + 1, m_listTokens.Count - 1 - i).ToList ();
              // The grouped segment is the union of all child segments, so it spans from the first
              // child after the colon to the last.
              var segQuery = listTokens.Select (x => x.QuerySegment).Aggregate ((left, right) => left.Union (right));

              // When we create this grouped query token, we specify that it has an implied end.
              // This is true because the next token must either be the last, or an operator.
              GroupedQueryToken groupTokens = new GroupedQueryToken (QueryParser.ParseState.Phrase, segQuery, listTokens, true);

              // Now we take the group of tokens and replace them in the main list with this grouped query token.
              m_listTokens.RemoveRange (i + 1, m_listTokens.Count - 1 - i);
              m_listTokens.Add (groupTokens);
              groupTokens.GroupQueryTokensWithFields (fields);
            }

            // This query tokenDOES have an implied ending because it was terminated by one of our custom fields.
            m_hasImpliedEnd = true;
            fQueryChanged = true;
            // Only the first custom-field colon at this level is handled. Everything after it now
            // sits inside the new group, which is scanned on its own, so the scan can stop.
            break;
          }
        }
      }

      return fQueryChanged;
    }

    public override ProcessAttributesResult ProcessAttributes (TermAttributes taIn, out TermAttributes taOut) {
      var result = ProcessAttributesResult.KeepToken;

      // These forms take attributes as a whole. Their children are never visited, so their
      // attribute tokens stay in place.
      if (m_parseState == QueryParser.ParseState.DataTypeReference || m_parseState == QueryParser.ParseState.Extension) {
        // This grouped token is a data type reference, don't search the child tokens of it,
        // so just combine the incoming term attributes onto this token.
        SetAttributes (taIn);
        taOut = taIn;
      } else if (m_parseState == QueryParser.ParseState.Phrase) {
        SetAttributes (taIn);
        taOut = taIn;

        // Only process the attributes of child tokens that are groups.
        ProcessChildTokenAttributes (taIn, token => (token as GroupedQueryToken)?.m_parseState == QueryParser.ParseState.Group);
      } else if (m_parseState == QueryParser.ParseState.Attribute) {
        var attributes = ParseAttribute ();

        taOut = TermAttributes.Combine (taIn, attributes);
        // An attribute group only changes the attributes for later siblings and is dropped from
        // the token list, so it never becomes an expression.
        result = ProcessAttributesResult.RemoveToken;

      } else {
        SetAttributes (taIn);
        taOut = taIn;
        ProcessChildTokenAttributes (taIn, null);
      }

      return result;
    }

    public ReadOnlyCollection<QueryToken> GetTokens () {
      return m_listTokens.AsReadOnly ();
    }

    public override QueryExpression ConvertToExpression (TokenPosition posPrevious, TokenPosition posNext, Culture culture) {
      if (m_listTokens.Count == 0) {
        return null;
      }

      // A data type reference is built from this token alone. Its child tokens are never
      // converted.
      if (m_parseState == QueryParser.ParseState.DataTypeReference) {
        return new DataTypeReferenceTermQueryExpression (this);
      }

      // Go through our tokens and convert them all into expressions.  Then we'll
      // apply our order of operations rules for combining the expressions until
      // we're left with one expression to represent our query.
      var expressions = new List<QueryExpression>(m_listTokens.Count);

      for (int i = 0; i < m_listTokens.Count; i++) {
        // Each child is told whether it starts the query or touches or is separated from its
        // neighbour. Note that the next-side value also uses the TouchesPreviousToken name.
        var tokenPosPrev = i == 0 ? TokenPosition.StartOfQuery :
                            IsFollowingChildContiguous (i - 1) ? TokenPosition.TouchesPreviousToken : TokenPosition.SeperateFromPreviousToken;
        var tokenPosNext = i == m_listTokens.Count - 1 ? TokenPosition.EndOfQuery :
                            IsFollowingChildContiguous (i) ? TokenPosition.TouchesPreviousToken : TokenPosition.SeperateFromPreviousToken;

        // Attempt to create an expression for the current token.  If we successfully create an expression, add it to our list;
        // otherwise, just ignore the token since something went wrong when when we converted the token into an expression anyway.
        var expression = m_listTokens[i].ConvertToExpression (tokenPosPrev, tokenPosNext, culture);
        // Children that yield no expression are silently dropped, so the operator passes below
        // never see null entries.
        if (expression != null) {
          expressions.Add (expression);
        }
      }

      // Given all our query tokens have been converted into expressions, simplify the expression list
      // to produce our final query expression, following the order of operations below.
      if (expressions.Count == 0) {
        return null;
      }

      if (m_parseState == QueryParser.ParseState.Phrase) {
        // Run a process through the list of expressions to combine all the colon operators into field properties, or just get rid of them
        ProcessOperator (expressions, OperatorName.Colon, Direction.RightToLeft, ProcessColonOperator);

        // Phrases take only the colon pass. Other operators inside a phrase stay as they are and
        // are left to PhraseTermQueryExpression.
        return new PhraseTermQueryExpression (this, expressions);
      } else if (m_parseState == QueryParser.ParseState.Extension) {
        return new ExtensionTermQueryExpression (this, expressions);
      }

      // NOT is folded into the adjacent operator before any operator pass, so every operator
      // handler sees IsNot already set.
      CombineNotWithOperator (expressions, culture);

      ProcessOperator (expressions, OperatorName.Equal, Direction.LeftToRight, ProcessComparisonOperator);
      ProcessOperator (expressions, OperatorName.LessThan, Direction.LeftToRight, ProcessComparisonOperator);
      ProcessOperator (expressions, OperatorName.LessThanEqual, Direction.LeftToRight, ProcessComparisonOperator);
      ProcessOperator (expressions, OperatorName.GreaterThan, Direction.LeftToRight, ProcessComparisonOperator);
      ProcessOperator (expressions, OperatorName.GreaterThanEqual, Direction.LeftToRight, ProcessComparisonOperator);

      // Run a process through the list of expressions to combine all the colon operators into field properties, or just get rid of them
      ProcessOperator (expressions, OperatorName.Colon, Direction.RightToLeft, ProcessColonOperator);

      // Now run a process through the list of expressions to combine all the plus and minus operators
      ProcessOperator (expressions, OperatorName.UnaryPlus, Direction.RightToLeft, ProcessUnaryPlusMinusOperator);
      ProcessOperator (expressions, OperatorName.UnaryMinus, Direction.RightToLeft, ProcessUnaryPlusMinusOperator);

      ProcessOperator (expressions, OperatorName.AndEquals, Direction.LeftToRight, ProcessAndEqualsOperator);
      ProcessOperator (expressions, OperatorName.NotEquals, Direction.LeftToRight, ProcessAndEqualsOperator);

      // Commas bind tighter than @, so "@a,b" sees a MultiTermQueryExpression as its operand.
      ProcessOperator (expressions, OperatorName.Comma, Direction.LeftToRight, ProcessCommaOperator);

      ProcessOperator (expressions, OperatorName.At, Direction.RightToLeft, ProcessAtOperator);
      ProcessOperator (expressions, OperatorName.UnaryAt, Direction.RightToLeft, ProcessAtOperator);

      // This must run before the AFTER/BEFORE/NEAR/WITHIN passes, because those passes read the
      // distance that is attached here to the operator.
      ProcessProximityUnits (expressions, culture);

      ProcessOperator (expressions, OperatorName.After, Direction.LeftToRight, ProcessProximityOperator);
      ProcessOperator (expressions, OperatorName.Before, Direction.LeftToRight, ProcessProximityOperator);
      ProcessOperator (expressions, OperatorName.Near, Direction.LeftToRight, ProcessProximityOperator);
      ProcessOperator (expressions, OperatorName.Within, Direction.LeftToRight, ProcessWithinProximityOperator);

      // AND is processed before OR, so "a OR b AND c" groups as a OR (b AND c).
      ProcessOperator (expressions, OperatorName.And, Direction.LeftToRight, ProcessBooleanOperator);
      ProcessOperator (expressions, OperatorName.Or, Direction.LeftToRight, ProcessBooleanOperator);
      ProcessOperator (expressions, OperatorName.Intersects, Direction.LeftToRight, ProcessBooleanOperator);
      // WITHIN is processed twice. The proximity pass above only consumes WITHIN operators that
      // gained a distance in ProcessProximityUnits; the rest reach this pass and become
      // WithinBooleanQueryExpression.
      ProcessOperator (expressions, OperatorName.Within, Direction.LeftToRight, ProcessBooleanOperator);

      if (expressions.Count == 0) {
        return null;
      } else if (expressions.Count == 1) {
        var expression = expressions[0];

        if (expression is TermQueryExpression) {
          // When we leave the 'level' of this recursive call and it started as a grouped expression,
          // indicate that the one child is contained within a grouping
          ((TermQueryExpression) expression).HasImpliedEnd = this.HasImpliedEnd;
        }

        return expression;
      } else {
        // Several expressions are left when operators could not join them, for example adjacent
        // terms with no operator. The caller receives them as an unjoined group.
        return new ExpressionGroupQueryExpression (expressions);
      }
    }

    public QueryParser.ParseState ParseState {
      get {
        return m_parseState;
      }
    }

    #region QueryToken Overrides

    public override bool HasImpliedEnd {
      get {
        return m_hasImpliedEnd;
      }
    }

    #endregion

    #region Process Operator Methods

    private readonly struct ProcessOperatorResult {
      public ProcessOperatorResult (QueryExpression exprNew, CombineExpression combine) {
        this.NewExpression = exprNew;
        this.Combine = combine;
      }

      public QueryExpression NewExpression {
        get;
      }

      public CombineExpression Combine {
        get;
      }
    }

    [Flags]
    private enum CombineExpression {
      None = 0x0,
      Left = 0x1,
      Right = 0x02,

      LeftAndRight = Left | Right
    }

    private enum Direction {
      LeftToRight,
      RightToLeft,
    }

    private void ProcessOperator (
      List<QueryExpression> listExpressions,
      OperatorName name,
      Direction dir,
      Func<QueryExpression, OperatorQueryExpression, QueryExpression, bool, ProcessOperatorResult> fnConstruct) {
        // Right-to-left operators start at the last element, so the rightmost one binds first. For
        // example, with "+ - x", the minus is applied to x before the plus is seen.
        var i = dir == Direction.RightToLeft ? listExpressions.Count - 1 : 0;

        // The index is checked against the live list on every pass because removals and inserts
        // below change its length while the loop runs.
        while (i >= 0 && i < listExpressions.Count) {
          if (listExpressions[i] is OperatorQueryExpression oqe && oqe.Name == name) {
            var exprPrevious = i <= 0 ? null : listExpressions[i - 1];
            var exprNext = i >= listExpressions.Count - 1 ? null : listExpressions[i + 1];
            var result = fnConstruct (exprPrevious, oqe, exprNext, m_hasImpliedEnd);

            if (result.NewExpression != null) {
              // Remove the current operator, we have a new expression to insert.
              var expressionCount = 1;

              if ((result.Combine & CombineExpression.Left) == CombineExpression.Left) {
                // The new expression takes the place of the previous expression as well as the operator,
                // so remove them both.
                --i;
                ++expressionCount;
              }

              if ((result.Combine & CombineExpression.Right) == CombineExpression.Right) {
                // The new expression takes the place of the next expression as well as the operator,
                // so remove all three.
                ++expressionCount;
              }

              // Replace the previous, operator, and/or next expression with the new combined expression.
              listExpressions.RemoveRange (i, expressionCount);
              // After the insert, i points at the new expression. The step below then moves past
              // it, so a result built from one operator is never scanned again for the same
              // operator in this pass.
              listExpressions.Insert (i, result.NewExpression);
            } else {
              // We didn't have an OperatorQueryExpression that we could handle, so try to convert it to
              // a term expression.
              QueryExpression newExpression = oqe.ConvertToTerm ();
              if (newExpression != null) {
                // The operator becomes plain text when it cannot combine with its neighbours, so a
                // stray operator still counts as a search term instead of being lost.
                listExpressions[i] = newExpression;
              } else {
                listExpressions.RemoveAt (i);
                // Removal shifts the next element into slot i. Left-to-right scanning therefore
                // steps back once so the loop increment lands on that element. Right-to-left
                // scanning already moves to i-1, which is unaffected.
                if (dir == Direction.LeftToRight) {
                  --i;
                }
              }
            }
          }

          // Process operators in reverse order to handle right-to-left order (if that's the associativity for this operator);
          // if it's going left-to-right associative, then we need to make sure the first elements in the list are processed first.
          i += dir == Direction.RightToLeft ? -1 : 1;
        }
    }

    private static ProcessOperatorResult ProcessComparisonOperator (QueryExpression exprPrevious, OperatorQueryExpression exprComparison, QueryExpression exprNext, bool hasImpliedEnd) {
      QueryExpression exprNew = null;

      // The next token should have been a TextTermQueryExpression (aka text only, no attributes specified) because
      // the current comparison operator has a higher precedence than the colon operator;
      // for example, lang:en-US would be a fieldterm where lang is the field and en-US is the value,
      // so by the time we're processing comparison operators, the case would be processed out already.
      TextTermQueryExpression textPrevious = exprNext as TextTermQueryExpression;
      // Only a plain text operand can become a comparison. Otherwise exprNew is null, and
      // ProcessOperator turns the operator into a term or removes it.
      if (textPrevious != null) {
        // We process comparison operators to create comparison terms.  The new expression will take the place of
        // the comparison operator and the next expression.
        exprNew = ComparisonTermQueryExpression.TryCreate (exprComparison, textPrevious, hasImpliedEnd);
      }

      // Remove the comparison operator and the next expression, leaving the new expression in their place.
      return new ProcessOperatorResult (exprNew, CombineExpression.Right);
    }

    private static ProcessOperatorResult ProcessColonOperator (QueryExpression exprPrevious, OperatorQueryExpression exprColon, QueryExpression exprNext, bool hasImpliedEnd) {
      QueryExpression exprNew = null;

      // The previous token should have been a TextTermQueryExpression (aka text only, no attributes specified).
      // because the current colon operator has a higher precedence than the and/or operator;
      // for example, C=abc AND X=def is (C=abc) AND (X=def) and not C=(abc AND X) = def.
      TextTermQueryExpression textPrevious = exprPrevious as TextTermQueryExpression;
      TermQueryExpression termNext = exprNext as TermQueryExpression;

      // Both sides must be terms. For example, "lang:en-US" becomes a field term with lang as the
      // field and en-US as the value.
      if (textPrevious != null && termNext != null) {
        // We process colon operators to create field terms.  We don't do anything with the previous and next expressions nor
        // the colon operator, as the new expression will take the place of the three orignal expressions.
        exprNew = new FieldTermQueryExpression (textPrevious, termNext, isColon: true);
      }

      // Remove the colon operator and the two expressions to either side, leaving the new expression in their place.
      return new ProcessOperatorResult (exprNew, CombineExpression.LeftAndRight);
    }

    private static ProcessOperatorResult ProcessUnaryPlusMinusOperator (QueryExpression exprPrevious, OperatorQueryExpression exprPlusMinus, QueryExpression exprNext, bool hasImpliedEnd) {

      var termNext = exprNext as TermQueryExpression;
      if (termNext != null) {
        // This is a query term that should be included, so set the matching flag onto the query expression
        var originalModifier = exprPlusMinus.Name == OperatorName.UnaryPlus;
        termNext.Include = originalModifier;
        termNext.HasImpliedEnd = hasImpliedEnd;

        // If + modifier, require exact query match as well
        if (originalModifier) {
          termNext.AddAttributes (TermAttributes.CreateExact (null));
        }
      }

      // No new expression; the modifier has been applied to exprNext.
      return new ProcessOperatorResult (null, CombineExpression.None);
    }

    private static ProcessOperatorResult ProcessAndEqualsOperator (QueryExpression exprPrevious, OperatorQueryExpression exprOperator, QueryExpression exprNext, bool hasImpliedEnd) {
      QueryExpression exprNew = null;

      var termPrevious = exprPrevious as TermQueryExpression;
      var termNext = exprNext as TermQueryExpression;

      if (termPrevious != null && termNext != null) {
        // Create our new expression.
        if (exprOperator.Name == OperatorName.AndEquals && !exprOperator.IsNot) {
          exprNew = new AndEqualsTermQueryExpression (termPrevious, termNext, hasImpliedEnd);
        } else {
          exprNew = new NotEqualsTermQueryExpression (termPrevious, termNext, hasImpliedEnd);
        }
      }

      // Remove the *== operator and the two expressions to either side, leaving the new expression in their place.
      return new ProcessOperatorResult (exprNew, CombineExpression.LeftAndRight);
    }

    private static ProcessOperatorResult ProcessCommaOperator (QueryExpression exprPrevious, OperatorQueryExpression exprOperator, QueryExpression exprNext, bool hasImpliedEnd) {
      QueryExpression exprNew = null;

      var termPrevious = exprPrevious as TermQueryExpression;
      var termNext = exprNext as TermQueryExpression;

      if (termPrevious != null && termNext != null) {
        // Create a new term query expression that will evaluate our terms together in an OR style grouping;
        // repeated commas will eventually resolve into a single reduced expression.
        exprNew = new MultiTermQueryExpression (termPrevious, termNext, hasImpliedEnd);
      }

      // Remove the comma operator and the two expressions to either side, leaving the new expression in their place.
      return new ProcessOperatorResult (exprNew, CombineExpression.LeftAndRight);
    }

    private static ProcessOperatorResult ProcessAtOperator (QueryExpression exprPrevious, OperatorQueryExpression exprOperator, QueryExpression exprNext, bool hasImpliedEnd) {
      QueryExpression exprNew = null;
      var isUnaryOperator = exprOperator.Name == OperatorName.UnaryAt;

      // If the operator has a lower precedence than the one we just processed,
      // then we have exprPrevious, @, and exprNext, or exprPrevious, exprNext here, where the @ 
      // hasn't been connected to either of the expressions yet, so we need to produce an expression 
      // that reduces to a text expression.

      // If the next expression *isn't* a term expression, then don't process it here and we'll deal with it
      // at a different operator precedence level.  Processing the expression uses reference morphs, which always
      // uses a term, however, MultiTermQueryExpressions are the only purely text - i.e. no grouped - expressions 
      // valid in the reference morph expressions.
      if ((exprNext is TextTermQueryExpression) || (exprNext is MultiTermQueryExpression termNext && termNext.Expressions.All (x => x is TextTermQueryExpression))) {
        if (isUnaryOperator) {
          // If the @ character is terminating the query term, then we just need to make a reference morph
          // expression for the next expression because the @ is the first character in the query term
          exprNew = exprNext is TextTermQueryExpression termTextNext ? new ReferenceMorphTermQueryExpression (null, termTextNext, hasImpliedEnd) :
                                                                       new ReferenceMorphTermQueryExpression (null, (MultiTermQueryExpression) exprNext, hasImpliedEnd);
        } else if (exprPrevious is FieldTermQueryExpression fieldLeft) {
          // We're on the second pass and we have a field term and reference morph command, so let's combine the reference
          // morph back into the field term as a value reference morph, like we'd originally expect.

          exprNew = exprNext is TextTermQueryExpression textNext ? new ReferenceMorphTermQueryExpression (fieldLeft, textNext, hasImpliedEnd) :
                                                                   new ReferenceMorphTermQueryExpression (fieldLeft, (MultiTermQueryExpression) exprNext, hasImpliedEnd);
        } else if (exprPrevious is TextTermQueryExpression textLeft) {
          // We're on the second pass to process this query token and there wasn't a field term to the left of the
          // reference morph command, so we just need to keep reducing to a term query, which means combining them like this.
          exprNew = new TextTermQueryExpression (textLeft.QuerySegment.Union (exprNext.QuerySegment), textLeft.Attributes, hasImpliedEnd);
        }
      }

      // Remove the @ expression and the expression to its right, leaving the new expression in its place.
      return new ProcessOperatorResult (exprNew, (isUnaryOperator ? CombineExpression.Right : CombineExpression.LeftAndRight));
    }

    private static ProcessOperatorResult ProcessProximityOperator (QueryExpression exprPrevious, OperatorQueryExpression exprOperator, QueryExpression exprNext, bool hasImpliedEnd) {
      QueryExpression exprNew = null;

      // We have to create proximity queries here because the AFTER, BEFORE, and NEAR operators all have different associativity
      // rules than the AND, OR, etc. boolean operators, so we can't generate Boolean queries for the NEAR operator, etc.

      // Since the order-of-operations ensures that the previous and next expressions have higher precdence,
      // we should be able to assume that both the previous and next will be term expressions.
      var proximityPrevious = exprPrevious as ProximityQueryExpression;
      var booleanPrevious = exprPrevious as OrBooleanQueryExpression;
      var termPrevious = exprPrevious as TermQueryExpression;
      var proximityNext = exprNext as ProximityQueryExpression;
      var booleanNext = exprNext as OrBooleanQueryExpression;
      var termNext = exprNext as TermQueryExpression;

      // Proximity operands may be terms, OR groups or earlier proximity results, so chains such as
      // "a NEAR b NEAR c" nest from the left.
      if ((proximityPrevious != null || booleanPrevious != null || termPrevious != null) && (proximityNext != null || booleanNext != null || termNext != null)) {
        // We don't validate whether the operator is one of the defined proximity operators, because there
        // are multiple types of operators that can take place of the AFTER, BEFORE, and NEAR operators in our current
        // parsing method; therefore, we'll validate it when constructing the ProximityQueryExpression.
        var proximityOperator = exprOperator as ProximityOperatorQueryExpression;
        if (proximityOperator == null) {
          // We're on the second pass to process this query token and it's going to be a regular proximity query, like one
          // you'd expeect AFTER, BEFORE, and NEAR operators to be in.
          proximityOperator = new ProximityOperatorQueryExpression (exprOperator, null);
        }

        exprNew = new ProximityQueryExpression (proximityOperator.Direction, proximityOperator.Distance, exprPrevious, exprNext, hasImpliedEnd, proximityOperator.IsNot);
      }

      return new ProcessOperatorResult (exprNew, CombineExpression.LeftAndRight);
    }

    private static ProcessOperatorResult ProcessWithinProximityOperator (QueryExpression exprPrevious, OperatorQueryExpression exprOperator, QueryExpression exprNext, bool hasImpliedEnd) {
      // Handle an edge case where the term after the WITHIN operator is actually a boolean operator and we want
      // to keep both the WITHIN and the boolean operator for down-stream processing.
      if (!(exprOperator is ProximityOperatorQueryExpression)) {
        // Returning the operator itself with CombineExpression.None makes ProcessOperator remove
        // the operator and insert it again at the same index. The plain WITHIN therefore survives
        // until the boolean WITHIN pass below.
        return new ProcessOperatorResult (exprOperator, CombineExpression.None);
      }

      return ProcessProximityOperator (exprPrevious, exprOperator, exprNext, hasImpliedEnd);
    }

    private static ProcessOperatorResult ProcessBooleanOperator (QueryExpression exprPrevious, OperatorQueryExpression exprOperator, QueryExpression exprNext, bool hasImpliedEnding) {
      QueryExpression exprNew = null;

      // Boolean operators refuse unjoined groups, leftover operators and missing operands. The
      // operator then falls back to a term or is removed.
      if (exprPrevious is ExpressionGroupQueryExpression || exprPrevious is OperatorQueryExpression || exprNext is ExpressionGroupQueryExpression || exprNext is OperatorQueryExpression || exprPrevious == null || exprNext == null) {
        exprNew = null;
      } else if (exprOperator.Name == OperatorName.And) {
        exprNew = new AndBooleanQueryExpression (exprPrevious, exprNext, hasImpliedEnding, exprOperator.IsNot);
      } else if (exprOperator.Name == OperatorName.Intersects) {
        exprNew = new IntersectsBooleanQueryExpression (exprPrevious, exprNext, hasImpliedEnding, exprOperator.IsNot);
      } else if (exprOperator.Name == OperatorName.Within) {
        exprNew = new WithinBooleanQueryExpression (exprPrevious, exprNext, hasImpliedEnding, exprOperator.IsNot);
      } else {
        // Any boolean-pass operator other than And, Intersects or Within becomes OR, and the IsNot
        // flag is not passed on here.
        exprNew = new OrBooleanQueryExpression (exprPrevious, exprNext, hasImpliedEnding);
      }
      return new ProcessOperatorResult (exprNew, CombineExpression.LeftAndRight);
    }

    private bool IsFollowingChildContiguous (int nChildToken) {
      Verify.IsTrue (nChildToken >= 0);
      Verify.IsTrue (nChildToken < m_listTokens.Count - 1);

      QueryToken tokToLeft = m_listTokens[nChildToken];
      QueryToken tokToRight = m_listTokens[nChildToken + 1];

      // Contiguous means the left segment ends exactly at the right segment's offset. For example,
      // offset 4, length 3 touches a token at offset 7.
      return tokToLeft.QuerySegment.Offset + tokToLeft.QuerySegment.Length == tokToRight.QuerySegment.Offset;
    }

    private static void CombineNotWithOperator (List<QueryExpression> expressions, Culture culture) {
      var strings = LocalizedStrings.Create (culture);

      // The last element is never checked, because a trailing NOT has no following operator to
      // attach to.
      for (int i = 0; i < expressions.Count - 1; i++) {
        // use the full query rather than just the term here so that we don't global NOT AND

        var queryText = expressions[i] is TextTermQueryExpression textExpression ? textExpression.QuerySegment.ToString () : null;

        // Both the fixed English "NOT" and the localized word are accepted, and the comparison is
        // exact and case-sensitive.
        if (queryText == "NOT" || queryText == strings.QueryTokenOperatorNot) {
          var operatorNext = expressions[i + 1] as OperatorQueryExpression;
          if (operatorNext?.SupportsNotPrefix () == true) {
            // Get rid of the NOT expression and mark the next operator expression as being a NOT
            operatorNext.IsNot = true;
            // The index is not adjusted here, so the operator now at i is skipped as a NOT
            // candidate. That is harmless because operators are not text.
            expressions.RemoveAt (i);
          } else if (i > 0) {
            var operatorPrev = expressions[i - 1] as OperatorQueryExpression;
            // NOT attaches backward only to an operator that has no NOT yet, so "AND NOT NOT" does
            // not apply the flag twice.
            if (operatorPrev?.SupportsNotSuffix () == true && !operatorPrev.IsNot) {
              // Get rid of the NOT expression and mark the operator_before as a NOT
              operatorPrev.IsNot = true;
              expressions.RemoveAt (i);
              // The step back offsets the removal, so the loop continues at the element that
              // followed the removed NOT.
              i--;
            }
          }
        }
      }
    }

    private static void ProcessProximityUnits (List<QueryExpression> listExpressions, Culture culture) {
      var strings = LocalizedStrings.Create (culture);

      for (int i = 0; i < listExpressions.Count; ++i) {
        var oqe = listExpressions[i] as OperatorQueryExpression;

        // If we have any operator query expressions in our list of query expressions
        if (oqe != null) {
          // Unknown, BEFORE and WITHIN operators support units in characters and words
          if (oqe.Name == OperatorName.Unknown || oqe.Name == OperatorName.Before || oqe.Name == OperatorName.Within) {
            // The remaining expressions in the list must contain at least a minimum of three expressions to account for the NUMBER UNIT OPERATOR sequence
            if (listExpressions.Count - i > 3) {
              var exprMinimumMaximum = listExpressions[i + 1] as TermQueryExpression;
              var exprUnit = listExpressions[i + 2] as TermQueryExpression;
              var exprOperator = listExpressions[i + 3] as TermQueryExpression;

              // ... the expression after the operator is allowed to be an OR boolean query as well, therefore we need to check for that as well
              var operatorBoolean = listExpressions[i + 3] as OrBooleanQueryExpression;

              // If the minimum/maximum and unit query expressions are TermQueryExpressions
              if (exprMinimumMaximum != null && exprUnit != null) {
                // If the third term, the query operator, is a TermQueryExpression or our special OR boolean expression created by the AFTER and NEAR query operators
                if (exprOperator != null || operatorBoolean != null) {
                  // Setup our regular expression for parsing the minimum - maximum - range terms
                  var regex = new Regex (@"^((?'minimum'\d+)\+|(?'maximum'\d+)|(?'minimum'\d+)-(?'maximum'\d+))$",
                                          RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);

                  // Apply our regular expression to the minimim - maximum - range query terms
                  Match match = regex.Match (exprMinimumMaximum.QuerySegment.ToString ());

                  // Start optimistically
                  ProximityUnit unit = ProximityUnit.None;

                  // Check to see if our third query expression is a valid proximity unit keyword
                  var unitString = exprUnit.QuerySegment.ToString ();
                  if (String.Equals (unitString, "char", StringComparison.OrdinalIgnoreCase) ||
                      String.Equals (unitString, "chars", StringComparison.OrdinalIgnoreCase) ||
                      String.Equals (unitString, "characters", StringComparison.OrdinalIgnoreCase) ||
                      culture.StringComparerIgnoreCase.Equals (unitString, strings.QueryTokenProximityUnitCharacters)) {
                    // Update our unit if the keyword was valid
                    unit = ProximityUnit.Character;
                  } else if (String.Equals (unitString, "word", StringComparison.OrdinalIgnoreCase) ||
                             String.Equals (unitString, "words", StringComparison.OrdinalIgnoreCase) ||
                             culture.StringComparerIgnoreCase.Equals (unitString, strings.QueryTokenProximityUnitWords)) {
                    // Update our unit if the keyword was valid
                    unit = ProximityUnit.Word;
                  }

                  // If our query used a valid unit and we have a valid minimum - maximum - range.
                  if (match.Success && unit != ProximityUnit.None) {
                    // Defaults that should be specified if omitted
                    int minimum = match.Groups["minimum"].Success ? Int32.Parse (match.Groups["minimum"].Value) : 1;
                    // Int32.Parse throws on digit strings beyond the Int32 range, such as
                    // "99999999999".
                    int maximum = match.Groups["maximum"].Success ? Int32.Parse (match.Groups["maximum"].Value) : Int32.MaxValue;

                    // A maximum of 0 forces the minimum to 0, so "0 words" means 0..0 rather than
                    // 1..0 clamped.
                    if (maximum == 0) {
                      minimum = 0;
                    }

                    if (minimum > maximum) {
                      minimum = maximum;
                    }

                    // Create the new proximity operator expression and substitute it in-place for the old operator
                    ProximityOperatorQueryExpression toe = new ProximityOperatorQueryExpression (oqe, new ProximityDistance (unit, minimum, maximum));

                    listExpressions[i] = toe;

                    // We combined the three previous expressions into a single proximity operator expression, so remove the
                    // two additional expressions
                    listExpressions.RemoveRange (i + 1, 2);
                  }
                }
              }
            }
          }
        }
      }
    }

    private TermAttributes ParseAttribute () {
      TermAttributes attributeRet = null;

      // At this point there are only two possibilities for the contents of the query tokens list.  
      // The tokens could either be a single valid keyword phrase query token, or the tokens could be a single field query token.

      if (m_listTokens.Count >= 1) {
        StringSegment segContents = m_listTokens[0].QuerySegment;
        var str = segContents.ToString ();

        // The keyword match is case-sensitive and anchored. The only form of parameter allowed is
        // a single token after whitespace, so "lang en-US" matches but "lang" alone yields no
        // language attribute.
        Match keyword = Regex.Match (str, @"^(?<keyword>case|exact|lang|language|nostem|stem)(\s+(?<param1>\S+))?$", RegexOptions.ExplicitCapture);
        Match field = null;
        Match highlight = null;
        Match termMatchFields = null;

        if (keyword.Success) {
          string strKeyword = keyword.Groups["keyword"].Value;
          string strParam1 = keyword.Groups["param1"].Success ? keyword.Groups["param1"].Value : null;

          switch (strKeyword) {
            case "case":
              attributeRet = TermAttributes.CreateCase (true, strParam1);
              break;

            case "exact":
              attributeRet = TermAttributes.CreateExact (strParam1);
              break;

            case "lang":
            case "language":
              if (strParam1 != null) {
                attributeRet = TermAttributes.CreateLanguage (strParam1);
              }
              break;

            case "nostem":
              attributeRet = TermAttributes.CreateNoStem ();
              break;

            case "stem":
              attributeRet = TermAttributes.CreateStem (strParam1);
              break;
            default:
              break;
          }
        } else if (str.StartsWith ("field ", StringComparison.Ordinal)) {
          var strFields = str.Substring ("field".Length);
          const string kstrPattern = @"^(\s+(?<field>!?[\w-]+))+$";
          const string kstrPattern2 = @"^(,\s*(?<field>[\w-]+))+$";

          field = Regex.Match (strFields, kstrPattern, RegexOptions.ExplicitCapture);

          // handle two field styles

          if (field.Success) {
            // field foo bar
            var fields = new List<string> ();
            var deniedFields = new List<string> ();
            foreach (Capture capture in field.Groups["field"].Captures) {
              var strFieldName = capture.Value;

              // The pattern guarantees a non-empty capture, so index 0 is always valid.
              if (strFieldName[0] == '!') {
                deniedFields.Add (strFieldName.Substring (1));
              } else {
                fields.Add (strFieldName);
              }
            }

            if (fields.Count > 0) {
              attributeRet = TermAttributes.Combine (attributeRet, TermAttributes.CreateField (new QueryTermFields (fields, QueryTermFieldMatch.RequireAll)));
            }

            if (deniedFields.Count > 0) {
              attributeRet = TermAttributes.Combine (attributeRet, TermAttributes.CreateField (new QueryTermFields (deniedFields, QueryTermFieldMatch.DenyAny)));
            }
          } else {
            // field foo, bar
            field = Regex.Match ("," + strFields, kstrPattern2, RegexOptions.ExplicitCapture);

            if (field.Success) {
              var fields = new List<string> ();
              foreach (Capture capture in field.Groups["field"].Captures) {
                fields.Add (capture.Value);
              }

              attributeRet = TermAttributes.CreateField (new QueryTermFields (fields, QueryTermFieldMatch.RequireAny));
            }
          }
        } else if (str.StartsWith ("highlight ", StringComparison.Ordinal)) {
          var highlightFields = str.Substring ("highlight".Length);
          const string kstrPattern = @"^(\s+(?<highlight>!?\w+))+$";
          const string kstrPattern2 = @"^(,\s*(?<highlight>\w+))+$";

          highlight = Regex.Match (highlightFields, kstrPattern, RegexOptions.ExplicitCapture);

          // handle both styles

          if (highlight.Success) {
            var fields = new List<string> ();
            var deniedFields = new List<string> ();
            foreach (Capture capture in highlight.Groups["highlight"].Captures) {
              var strMarkup = capture.Value;

              if (strMarkup[0] == '!') {
                deniedFields.Add (strMarkup.Substring (1));
              } else {
                fields.Add (strMarkup);
              }
            }

            if (fields.Count > 0) {
              attributeRet = TermAttributes.Combine (attributeRet, TermAttributes.CreateMarkup (new QueryTermMarkup (fields, QueryTermFieldMatch.RequireAll)));
            }

            if (deniedFields.Count > 0) {
              attributeRet = TermAttributes.Combine (attributeRet, TermAttributes.CreateMarkup (new QueryTermMarkup (deniedFields, QueryTermFieldMatch.DenyAny)));
            }
          } else {
            // highlight foo, bar
            highlight = Regex.Match ("," + highlightFields, kstrPattern2, RegexOptions.ExplicitCapture);

            if (highlight.Success) {
              var fields = new List<string> ();
              foreach (Capture capture in highlight.Groups["highlight"].Captures) {
                fields.Add (capture.Value);
              }

              attributeRet = TermAttributes.CreateMarkup (new QueryTermMarkup (fields, QueryTermFieldMatch.RequireAny));
            } else if (highlightFields.Trim () == "*") {
              attributeRet = TermAttributes.CreateMarkup (new QueryTermMarkup (new string[0], QueryTermFieldMatch.RequireAny));
            }
          }
        } else if (str.StartsWith (OurResources.TermMatch + " ", StringComparison.Ordinal)) {
          var termMatch = str.Substring (OurResources.TermMatch.Length);
          const string kstrPattern2 = @"^(,\s*(?<filter>[\w-]+))+$";
          termMatch = "," + termMatch;

          termMatchFields = Regex.Match (termMatch, kstrPattern2, RegexOptions.ExplicitCapture);

          if (termMatchFields.Success) {
            // Option names are compared ignoring case under the current culture. Duplicate names
            // therefore collapse into one.
            var fields = new HashSet<string> (from Capture x in termMatchFields.Groups["filter"].Captures
                                              select x.Value, StringComparer.CurrentCultureIgnoreCase);

            // The case option alone sets whole-term matching to true. Without case or exact it
            // stays null, which means not specified.
            bool? wholeTermMatch = fields.Contains (OurResources.TermMatchCase) ? true : (bool?) null;
            bool fWholeFields = fields.Contains (OurResources.TermMatchExact);

            // The 'all' option is no longer supported; if it is passed, it is replaced with 'exact'.
            if (fields.Remove (OurResources.TermMatchAll)) {
              fields.Add (OurResources.TermMatchExact);
              fWholeFields = true;
            }

            if (fWholeFields) {
              wholeTermMatch = true;
            }

            attributeRet = TermAttributes.CreateMatch (wholeTermMatch, fields);
          }
        }
      }

      return attributeRet;
    }

    /// <summary>
    /// Each processed child gets the attributes returned by the previous one, so an attribute token
    /// affects only the siblings after it. The index moves forward only when a child is kept,
    /// because RemoveAt shifts the next child into slot i.
    /// </summary>
    private void ProcessChildTokenAttributes (TermAttributes taIn, Predicate<QueryToken> fnProcessChildToken)
    {
      TermAttributes taInUpdated = taIn;
      for (var i = 0; i < m_listTokens.Count;) {
        var resultQueryToken = ProcessAttributesResult.KeepToken;
        var token = m_listTokens[i];

        if (fnProcessChildToken == null || fnProcessChildToken.Invoke (token)) {
          var taInClone = taInUpdated;
          resultQueryToken = token.ProcessAttributes (taInClone, out taInUpdated);
        }

        if (resultQueryToken == ProcessAttributesResult.RemoveToken) {
          m_listTokens.RemoveAt (i);
        } else {
          i++;
        }
      }
    }
    #endregion

    #region Fields

    private readonly List<QueryToken> m_listTokens;
    private QueryParser.ParseState m_parseState;
    private bool m_hasImpliedEnd;

    #endregion
  }
}
