/*
 * Enumerations classifying places: PlaceDisplayKind gives four broad feature groups and
 * PlaceSubkind twenty-three specific place types.
 */
namespace Sytato.DigitalLibrary.Resources.Places {
	public enum PlaceDisplayKind {
		CityFeature, NaturalFeature, ManMadeFeature, OtherFeature
	}

	public enum PlaceSubkind {
		City, District, FreshWaterArea, GeographicArea, HabitableGeographicArea, HabitableRegion, Island, MetroCity, Mountain, Nation, OtherPointPlace, Region, River, Road, SaltWaterArea, Spring, StateOrProvince, Town, Unknown, Uninhabited, Valley, Village, Wilderness
	}
}
