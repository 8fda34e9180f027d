/*
 * Holds the fields a document change may carry, a group id and a title, each wrapped in
 * Optional<string>.
 */
using Sytato.Utility;
using Sytato.Utility.Json;
using Newtonsoft.Json;

namespace Lorvinix.DocumentSharing.Contracts
{
	public class DocumentChangeSetDto
	{
		/// <summary>
		/// DefaultValueHandling.Ignore drops a property from written JSON when it matches its
		/// default value, and each property passes Optional&lt;string&gt; to DefaultValueDefault
		/// for that default.
		/// </summary>
		[JsonProperty ("groupId", DefaultValueHandling = DefaultValueHandling.Ignore), DefaultValueDefault (typeof (Optional<string>))]
		public Optional<string> GroupId { get; set; }

		[JsonProperty ("title", DefaultValueHandling = DefaultValueHandling.Ignore), DefaultValueDefault (typeof (Optional<string>))]
		public Optional<string> Title { get; set; }
	}
}
