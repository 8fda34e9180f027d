using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A favorite or folder of favorites read from an older (LDLS3) library, with its old title and
	/// the title it takes here; <see cref="FavoritesManager.ImportFavorites"/> imports a tree of them.
	/// </summary>
	public abstract class Ldls3FavoritesBase
	{
		protected Ldls3FavoritesBase(string strLdls3Title, string strLorvinix4Title)
		{
			Ldls3Title = strLdls3Title;
			Lorvinix4Title = strLorvinix4Title;
		}

		public string Ldls3Title { get; }

		public string Lorvinix4Title { get; }
	}

	/// <summary>
	/// A folder of imported favorites.
	/// </summary>
	public sealed class Ldls3FavoritesCollection : Ldls3FavoritesBase
	{
		public Ldls3FavoritesCollection(string strLdls3Title, string strLorvinix4Title, IEnumerable<Ldls3FavoritesBase> children)
			: base(strLdls3Title, strLorvinix4Title)
		{
			Children = children.ToList().AsReadOnly();
		}

		public ReadOnlyCollection<Ldls3FavoritesBase> Children { get; }
	}

	/// <summary>
	/// An imported favorite: its old command and the command it became.
	/// </summary>
	public sealed class Ldls3FavoriteItem : Ldls3FavoritesBase
	{
		public Ldls3FavoriteItem(string strLdls3Title, string strLorvinix4Title, string strLdls3Command, ParametersDictionary lorvinix4Command)
			: base(strLdls3Title, strLorvinix4Title)
		{
			Ldls3Command = strLdls3Command;
			Lorvinix4Command = lorvinix4Command;
		}

		public string Ldls3Command { get; }

		public ParametersDictionary Lorvinix4Command { get; }
	}
}
