using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Utility.DataTypeNavigator;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Utility.Tests
{
	// The navigator box: typed text is trimmed and parsed into the references offered to navigate to.
	public sealed class DataTypeNavigatorTests : IDisposable
	{
		public DataTypeNavigatorTests()
		{
			m_strFolder = Path.Combine(Path.GetTempPath(), "dl-navigator-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(m_strFolder);
		}

		public void Dispose()
		{
			try { Directory.Delete(m_strFolder, true); } catch (IOException) { }
		}

		// Trailing punctuation and spaces go, then one leading non-word character.
		[Theory]
		[InlineData("(Gen 1:1).", "Gen 1:1")]
		[InlineData("  John 3:16 ?! ", "John 3:16")]
		[InlineData("((Gen 1", "(Gen 1")]
		public void InputIsTrimmedOfPunctuation(string strInput, string strTrimmed)
		{
			Assert.Equal(strTrimmed, new TextNavigatorParameters(strInput, new List<TextNavigatorItem>()).TrimmedInput);
		}

		// Typed Bible text becomes the reference offered, through the Bible parser of the user's data-type lists; a single
		// verse is not offered where single-verse results are not allowed.
		[Theory]
		[InlineData(true, new[] { "bible.64.3.16" })]
		[InlineData(false, new string[0])]
		public void TypedBibleTextIsOfferedAsItsReference(bool bAllowSingleVerse, string[] astrOffered)
		{
			User user;
			using (var users = new UserManager(Directory.CreateDirectory(Path.Combine(m_strFolder, "users")).FullName))
				user = users.CreateNewUser("lx-nav", "local");

			using (var services = new DigitalLibraryServices(user))
			{
				var text = new TextNavigatorParameters("(John 3:16).", new List<TextNavigatorItem>()) { AllowSingleVerseResults = bAllowSingleVerse };
				var groups = ListUtility.CreateReadOnlyCollection(ListUtility.CreateReadOnlyCollection(DataTypeManager.Instance.DataTypes["bible"]));
				DataTypeNavigatorItemUtility.GetBibleNavigatorItems(new BibleNavigatorParameters(text, groups, services, (dtr, str) => { }), WorkState.None);

				Assert.Equal(astrOffered, text.Results.Cast<DataTypeNavigatorItem>().Select(x => x.Reference.SaveToString()));
			}
		}

		readonly string m_strFolder;
	}
}
