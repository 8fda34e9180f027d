using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using Sytato.Utility;
using Sytato.Utility.Logging;

namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Container object representing a XML resoruce items.
	/// </summary>
	public sealed class UserCreatedResourceContent : SyncItemContentBase< UserCreatedResourceContent >
	{
		private static readonly Logger Log = LogManager.GetLogger( "UserCreatedResourceContent" );

		/// <summary>
		/// Gets or sets the resource id
		/// </summary>
		[SuppressMessage( "Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "This does not match a managed type." )]
		public string ResourceId { get; set; }
		/// <summary>
		/// Gets or sets the user XML resource rating
		/// </summary>
		public double UserRating { get; set; }
		/// <summary>
		/// Gets or sets the user XML resource title
		/// </summary>
		public string UserTitle { get; set; }
		/// <summary>
		/// Gets or sets the user XML resource abbreviated title
		/// </summary>
		public string UserAbbreviatedTitle { get; set; }
		/// <summary>
		/// Gets or sets the user XML resource tags
		/// </summary>
		[SuppressMessage( "Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "This is meant to be simple data model." )]
		public string[] UserTags { get; set; }

		/// <summary>
		/// Returns null, after logging an error, when no Content element follows; callers must
		/// handle that. Child elements with other names are logged and skipped rather than failing
		/// the load.
		/// </summary>
		protected override UserCreatedResourceContent LoadCore( XmlReader contentReader, ISyncDownloadContext context )
		{
			if( !contentReader.ReadToDescendant( "Content" ) )
			{
				Log.Error( "Content xml reader has no content element." );
				return null;
			}
			var userCreatedResource = new UserCreatedResourceContent();
			contentReader.ForEachChildNode( node =>
			{
				if( node.NodeType != XmlNodeType.Element )
				{
					return;
				}

				switch( node.LocalName )
				{
					case "ResourceId":
						userCreatedResource.ResourceId = node.ReadElementContentAsString();
						break;

					case "UserRating":
						// XmlConvert parses with invariant culture, so a rating written as "4.5"
						// reads the same under any locale; malformed text throws instead of being
						// skipped.
						userCreatedResource.UserRating = XmlConvert.ToDouble( node.ReadElementContentAsString() );
						break;

					case "UserTitle":
						userCreatedResource.UserTitle = node.ReadElementContentAsString();
						break;

					case "UserAbbreviatedTitle":
						userCreatedResource.UserAbbreviatedTitle = node.ReadElementContentAsString();
						break;

					// Only child elements named "string" become tags; others are logged and
					// ignored. An empty UserTags element yields an empty array, while a missing
					// one leaves UserTags null.
					case "UserTags":
						{
							var listTags = new List<string>();
							node.ForEachChildNode( userTagNode =>
							{
								if( userTagNode.NodeType != XmlNodeType.Element )
								{
									return;
								}

								if( userTagNode.LocalName != "string" )
								{
									Log.Warn( "Unexpected UserTags sub element {0}", userTagNode.LocalName );
									return;
								}

								listTags.Add( userTagNode.ReadElementContentAsString() );
							} );
							userCreatedResource.UserTags = listTags.ToArray();
						}
						break;

					default:
						Log.Warn( "Unexpected element {0}", node.LocalName );
						break;
				}
			} );
			return userCreatedResource;
		}
	}
}
