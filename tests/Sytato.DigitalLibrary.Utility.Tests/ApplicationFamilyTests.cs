using System;
using System.Runtime.Serialization;
using Sytato.DigitalLibrary.Utility;
using Xunit;

namespace Sytato.DigitalLibrary.Utility.Tests
{
	public sealed class ApplicationFamilyTests
	{
		[Fact]
		public void DefaultFamilyAsksTheLicenceManagerWhichRefusesWithoutItsCore()
		{
			// The licence core is native and not here; a manager whose core never loaded answers no feature
			// (it throws as disposed), so no family is granted by the check.
			var licenseManager = (LicenseManager) FormatterServices.GetUninitializedObject(typeof(LicenseManager));

			Assert.Throws<ObjectDisposedException>(() => ApplicationFamilyUtility.GetDefaultApplicationFamily(licenseManager));
		}

		[Theory]
		[InlineData("Lorvinix", ApplicationFamily.Lorvinix)]
		[InlineData("Verbum", ApplicationFamily.Verbum)]
		[InlineData("Noet", ApplicationFamily.Noet)]
		public void FamilyFromAssemblyName(string name, ApplicationFamily expected)
		{
			Assert.Equal(expected, ApplicationFamilyUtility.GetApplicationFamily(name));
		}

		[Theory]
		[InlineData("verbum")]
		[InlineData(null)]
		public void OtherAssemblyNamesThrow(string name)
		{
			var ex = Assert.Throws<ArgumentOutOfRangeException>(() => ApplicationFamilyUtility.GetApplicationFamily(name));
			Assert.Equal("family", ex.ParamName);
		}
	}
}
