/*
 * Enumerations for classifying people, family relations and roles. Person's constructor reads
 * PersonKind and PersonDisplayKind through EnumUtility.Parse from the People table's Type and
 * DisplayType text.
 */
namespace Sytato.DigitalLibrary.Resources.People {
	public enum FamilyRelationDisplayKind {
		Child, ChildInLaw, Concubine, Cousin, Grandchild, Grandparent, NephewNiece, Parent, ParentInLaw, Relative, Sibling, SiblingInLaw, Spouse, UncleAunt
	}

	public enum FamilyRelationGender {
		Any, Man, Woman
	}

	public enum PersonDisplayKind {
		GroupOfPeople, Man, SupernaturalBeing, Woman
	}

	public enum PersonKind {
		Angel, BeliefGroup, Clan, EthnicGroup, EvilSupernaturalBeing, GroupOfPeople, House, KinGroup, LineageGroup, Man, Organization, PoliticalOrganization, ReligiousOrganization, ResidenceGroup, SonOfGod, SupernaturalBeing, Tribe, Woman
	}

	public enum RoleDisplayKind {
		General, Political, Religious
	}
}
