using System;
using Sytato.Utility.Json.Converters;
using Newtonsoft.Json;

namespace Lorvinix.Pbb.Client.Models
{
	/// <summary>
	/// Book returned by the service; the id is read and written as lowercase hex with no dashes.
	/// </summary>
	public sealed class BookDto
	{
		/// <summary>
		/// Gets or sets the id of the book.
		/// </summary>
		/// <value>The id of the book.</value>
		[JsonProperty(PropertyName = "id")]
		[JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
		public Guid BookId { get; set; }
	}
}
