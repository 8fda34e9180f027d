/*
 * Checks that the autocomplete-kind enum is written to JSON as its name and read back regardless
 * of case. It also checks that an unknown name still deserializes but fails IsDefined, and that
 * JSON null gives a null nullable value.
 */
using Newtonsoft.Json;
using Torbevex.SermonsApi.v1;
using Xunit;

namespace Shared.Tests
{
	public sealed class SermonsApiTests
	{
		[Fact]
		public void StringEnumsTravelAsTheirStrings()
		{
			Assert.Equal("\"Speaker\"", JsonConvert.SerializeObject(SermonFieldAutoCompleteKind.Speaker));
			var kind = JsonConvert.DeserializeObject<SermonFieldAutoCompleteKind?>("\"speaker\"");
			Assert.Equal(SermonFieldAutoCompleteKind.Speaker, kind.Value);
			Assert.True(kind.Value.IsDefined());
			Assert.False(JsonConvert.DeserializeObject<SermonFieldAutoCompleteKind>("\"Pulpit\"").IsDefined());
			Assert.Null(JsonConvert.DeserializeObject<SermonFieldAutoCompleteKind?>("null"));
		}
	}
}
