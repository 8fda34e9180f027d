/*
 * Enumerations shared by semantic data resources: descriptor relationship kinds, geocoordinate
 * region shapes and geocoordinate types.
 */
namespace Sytato.DigitalLibrary.Resources.SemanticDataResources {
	public enum DescriptorRelationshipKind {
		Generalization, Identity, PartOf, SetMember, Specialization, Synonymy
	}

	public enum GeocoordinateRegionKind {
		Box, Line, Point
	}

	public enum GeocoordinateType {
		Ne, Sw, Start, End, Point
	}
}
