/*
 * Enumeration of realia domain kinds, from Animals through Warfare, ending with Other.
 */
namespace Sytato.DigitalLibrary.Resources.Things {
	public enum RealiaDomainKind {
		Animals, Body, Clothing, FoodDrink, GeographicalObjects, Household, Measures, Music, Occupations, Personal, Plants, Religion, Structures, Substances, Transportation, Warfare, Other
	}
}
