/*
 * Delegate shape for a DFA special-state transition that returns an int.
 */
namespace Antlr.Runtime
{
    delegate int SpecialStateTransitionHandler( DFA dfa, int s, IIntStream input );
}
