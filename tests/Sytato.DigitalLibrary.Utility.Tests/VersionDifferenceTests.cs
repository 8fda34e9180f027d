using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Utility.Tests
{
	// Version differences: the Bible text of one verse in three versions, as word-count vectors measured against the
	// first; the raw distance (the angle between vectors, up to about pi/2) is scaled so that 1.57 is 100.
	public sealed class VersionDifferenceTests
	{
		[Fact]
		public void DistancesFromTheFirstVersionAreScaledToAHundred()
		{
			var versions = new ReadOnlyCollection<Resource>(new Resource[] { new TextBible("LLS:A", "God"), new TextBible("LLS:B", "God earth"), new TextBible("LLS:C", "earth") });

			ReadOnlyCollection<DataTypeReference> labels;
			ReadOnlyCollection<ReadOnlyCollection<double>> river;
			VectorDifferenceUtility.GenerateVersionDifferences(Load("bible.1.1.1"), versions, Culture.EnglishUS, WorkState.None, out labels, out river);

			Assert.Equal(new[] { "bible.1.1.1" }, labels.Select(x => x.SaveToString()));
			// pi/4 (0.785) between "God" and "God earth", pi/2 (1.57) between "God" and "earth".
			Assert.Equal(new[] { 50.0, 100.0 }, river.Single().Select(x => Math.Round(x)));
		}

		private static DataTypeReference Load(string str)
		{
			return DataTypeManager.Instance.LoadReference(str);
		}
	}
}
