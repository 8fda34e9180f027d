/*
 * Study template enumerations; Standard shares Reference's value, so both compare equal.
 */
namespace Sytato.DigitalLibrary.Resources.StudyTemplate {
	public enum StudyItemSectionKind {
		Outer, Inner, None
	}

	public enum StudyTemplateKind {
		Person, Reference,
		Standard = Reference
	}
}
