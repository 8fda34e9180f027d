/*
 * Contravariant contract by which an object says whether it is equivalent to another T.
 */
namespace Sytato.Utility {
	public interface IHasEquivalence<in T> {
		bool IsEquivalentTo(T other);
	}
}
