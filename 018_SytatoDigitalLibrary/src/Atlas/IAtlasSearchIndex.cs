using System;
using System.Collections.ObjectModel;
using Sytato.SearchEngine;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Atlas
{
	/// <summary>
	/// The full-text index of the atlas maps.
	/// </summary>
	public interface IAtlasSearchIndex : IDisposable
	{
		Boolean IsIndexValid();

		void IndexMaps(ReadOnlyCollection<AtlasMapInfo> mapInfos, IWorkState state);

		ReadOnlyCollection<String> SearchForMapIds(QueryNode node, IWorkState state);
	}
}
