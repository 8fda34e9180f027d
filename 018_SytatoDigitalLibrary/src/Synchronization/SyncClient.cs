/*
 * Talks to a remote sync service over HTTP using Atom feeds, pulling changed items with GET and
 * pushing local changes with POST. GetItems and UpdateItems both build their request through
 * SubmitRequest, which targets the user's path under the configured service URI and parses the
 * reply with GetFeed. ToSyndicationItem turns outgoing items into feed entries, and ToItem turns
 * returned entries back into item or response objects. Web failures are wrapped in
 * SyncClientException. A request timeout is shared across calls and grows after the first timeout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.ServiceModel.Syndication;
using System.Text;
using System.Xml;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Net;

namespace Sytato.DigitalLibrary.Synchronization
{
    /// <summary>
    /// Holds per-user settings fixed at construction; only the request timeout changes afterwards.
    /// </summary>
    public sealed class SyncClient : ISyncClient
    {
        private const string c_strServiceUriName = "SyncServiceUri";
        private readonly System.Uri m_uriService;
        private readonly string m_strUserId;
        private readonly string m_strLorvinixUserId;
        private readonly ClientDetailsExtension m_clientDetailsExtension;
        private readonly IHttpWebRequestFactory m_httpWebRequestFactory;
        /// <summary>
        /// Timeout used for every later request once any request has timed out.
        /// </summary>
        private static readonly TimeSpan s_tsServerReceiveTimeout = TimeSpan.FromMinutes( 10 );
        /// <summary>
        /// Starts at 100 seconds and is raised to s_tsServerReceiveTimeout by SubmitRequest after a
        /// timeout, so it never shrinks again for this instance.
        /// </summary>
        private TimeSpan m_tsRequestTimeout;
        /// <summary>
        /// Item types sent in the X-Exclude-Types header on every GetItems call; empty when none
        /// were given.
        /// </summary>
        private readonly List<string> m_obsoleteItemTypes;

        public SyncClient( User user, Guid guidClientId, IEnumerable<string> obsoleteItemSourceTypes )
        {
            if( user == null ) { throw new ArgumentNullException( "user" ); }

            // The configuration key is the endpoint prefix followed by "SyncServiceUri"; a missing
            // or unparsable value yields null and stops construction below.
            m_uriService = ConfigurationUtility.GetUri( ServiceEndpointUtility.GetPrefix() + c_strServiceUriName );
            if( m_uriService == null )
            {
                throw new InvalidOperationException( "Unable to create sync client, sync service URI is not valid." );
            }

            m_tsRequestTimeout = TimeSpan.FromSeconds( 100 );

            m_strUserId = user.Id;
            m_strLorvinixUserId = user.LorvinixId;
            // The same extension object is attached to every outgoing feed, and its string form is
            // handed to the request factory along with the user's cookie manager.
            m_clientDetailsExtension = new ClientDetailsExtension( guidClientId, Assembly.GetExecutingAssembly().GetName().Version );
            m_httpWebRequestFactory = new StandardHttpWebRequestFactory( m_clientDetailsExtension.ToString(), user.CookieManager );
            // A null sequence becomes an empty list, and ToList copies the input so later changes
            // to the caller's sequence have no effect.
            m_obsoleteItemTypes = ((IEnumerable<string>)obsoleteItemSourceTypes ?? Enumerable.Empty<string>()).ToList();
        }

        public string UserId
        {
            get
            {
                return m_strUserId;
            }
        }

        public string LorvinixUserId
        {
            get
            {
                return m_strLorvinixUserId;
            }
        }

        /// <summary>
        /// Returns the server's items changed since dtSince. The result is a lazy projection over
        /// the already parsed feed, so each entry is converted only when the caller enumerates it,
        /// after this method's try block has exited.
        /// </summary>
        public IEnumerable<ISyncItem> GetItems( DateTime dtSince, DateTime dtSinceCollaborating, IEnumerable<DateTime> seqIgnoreSyncDates, bool bExcludeDeleted )
        {
            try
            {
                var headers = new Dictionary<string, string>();
                if( seqIgnoreSyncDates != null && seqIgnoreSyncDates.Any() )
                {
                    // Each ignored sync date is sent in ISO 8601 form, joined with a comma and a
                    // space, so the server can leave out items carrying those dates.
                    headers.Add( "X-Exclude-Items", seqIgnoreSyncDates.Select( ( syncDate ) => syncDate.ToIso8601() ).Join( ", " ) );
                }

                if( m_obsoleteItemTypes.Any() ) { headers.Add( "X-Exclude-Types", m_obsoleteItemTypes.Join( "," ) ); }

                var responseFeed = SubmitRequest( null, dtSince, dtSinceCollaborating, headers, bExcludeDeleted );
                return ToItems( responseFeed );
            }
            catch( WebException ex )
            {
                // Disposing the error response releases its connection; when one exists, its
                // status description becomes the exception message.
                using( var response = ex.Response as HttpWebResponse )
                {
                    if( response != null )
                    { throw new SyncClientException( response.StatusDescription, ex ); }
                }

                throw new SyncClientException( ex );
            }
            catch( Exception ex )
            {
                // This catch does not see the SyncClientException thrown from the WebException
                // handler above, because sibling catch clauses never catch each other's throws.
                throw new SyncClientException( ex );
            }
        }

        /// <summary>
        /// Posts the given items with their conflict strategies and returns the server's per-item
        /// responses. An empty input sends nothing and returns an empty sequence, and a null input
        /// fails in Any and comes back wrapped in SyncClientException.
        /// </summary>
        public IEnumerable<ISyncItemResponse> UpdateItems( IEnumerable<TupleStruct<ISyncItem, ConflictResolutionStrategy>> seqTupleSyncItems )
        {
            IEnumerable<ISyncItemResponse> retval = Enumerable.Empty<ISyncItemResponse>();

            SyndicationFeed feed = null;
            try
            {
                if( seqTupleSyncItems.Any() )
                {
                    feed = new SyndicationFeed( seqTupleSyncItems.Select( x => ToSyndicationItem( x, m_strLorvinixUserId ) ) )
                    {
                        // The feed's update time is the latest item SyncDate, treated as UTC; for
                        // two items the later of the two SyncDates wins.
                        Authors = { CreateSyndicationPerson( m_strLorvinixUserId ) },
                        LastUpdatedTime = new DateTimeOffset( seqTupleSyncItems.Select( it => it.First.SyncDate ).Max(), TimeSpan.Zero ),
                    };
                    feed.ElementExtensions.Add( m_clientDetailsExtension );

                    var responseFeed = SubmitRequest( feed, null, null, null, false );
                    retval = ToItemResponses( responseFeed ).Cast<ISyncItemResponse>();
                }
            }
            catch( WebException ex )
            {
                using( var response = ex.Response as HttpWebResponse )
                {
                    if( response == null ) { throw new SyncClientException( ex ); }

                    // On 400 the body is still read as a feed, so callers get the per-item
                    // responses carrying error details inside the exception.
                    if( response.StatusCode == HttpStatusCode.BadRequest )
                    {
                        var responseFeed = GetFeed( response );
                        throw new SyncClientException( response.StatusDescription, ToItemResponses( responseFeed ) );
                    }

                    throw new SyncClientException( response.StatusDescription, ex );
                }
            }
            catch( Exception ex )
            {
                throw new SyncClientException( ex );
            }

            return retval;
        }

        private static SyndicationPerson CreateSyndicationPerson( string lorvinixUserId )
        {
            var person = new SyndicationPerson()
                {
                    Name = lorvinixUserId,
                };
            person.ElementExtensions.Add( new UserIdExtension( lorvinixUserId ) );
            return person;
        }

        /// <summary>
        /// Returns null when the entry has no author or the author has no userId extension;
        /// SingleOrDefault throws if there are several authors or several such extensions.
        /// </summary>
        private static string GetUserId( SyndicationItem syndicationItem )
        {
            var author = syndicationItem.Authors.SingleOrDefault();
            if( author == null ) { return null; }

            var userIdExtension = author.ElementExtensions.ReadElementExtensions<UserIdExtension>( "userId", "http://services.lorvinix.com/sync/v1/" ).SingleOrDefault();
            return userIdExtension != null ? userIdExtension.LorvinixUserId : null;
        }

        private static SyndicationItem ToSyndicationItem( TupleStruct<ISyncItem, ConflictResolutionStrategy> item, string lorvinixUserId )
        {
            // Content is deferred and written only for items that report content, so deletions and
            // empty items go out without a content element.
            var syndicationContent = item.First.HasContent ? new XmlDeferredSyndicationContent( item.First ) : null;

            var syndicationItem = new SyndicationItem( item.First.Title, syndicationContent, null, item.First.Id, new DateTimeOffset( item.First.SyncDate, TimeSpan.Zero ) );
            syndicationItem.Categories.Add( new SyndicationCategory( item.First.ItemType ) );

            if( item.First.Deleted )
            {
                syndicationItem.ElementExtensions.Add( new DeletedExtension() );
            }

            syndicationItem.ElementExtensions.Add( new ConflictResolutionStrategyExtension( item.Second ) );
            syndicationItem.Authors.Add( CreateSyndicationPerson( lorvinixUserId ) );
            return syndicationItem;
        }

        /// <summary>
        /// Builds a typed item from an entry. fnItemCreate receives null when the entry has no
        /// content and must accept that; non-XML content is rejected.
        /// </summary>
        private static T ToItem<T>( SyndicationItem syndicationItem, Func<XmlSyndicationContent, T> fnItemCreate )
                where T : ISyncItem
        {
            if( fnItemCreate == null ) { throw new ArgumentNullException( "fnItemCreate" ); }

            XmlSyndicationContent xml = syndicationItem.Content as XmlSyndicationContent;
            if( syndicationItem.Content != null && xml == null ) { throw new ArgumentException( "Expecting XML syndication content." ); }

            T retval = fnItemCreate( xml );
            retval.Id = syndicationItem.Id;
            retval.SyncDate = syndicationItem.LastUpdatedTime.UtcDateTime;

            if( syndicationItem.Title != null ) { retval.Title = syndicationItem.Title.Text; }

            if( syndicationItem.Categories.Any() )
            {
                // Only the first category is used as the item type; an entry without categories
                // leaves whatever fnItemCreate set.
                retval.ItemType = syndicationItem.Categories.Select( cat => cat.Name ).First();
            }

            var deletedExtension = syndicationItem.ElementExtensions.ReadElementExtensions<DeletedExtension>( "deleted", "http://services.lorvinix.com/sync/v1/" );
            // Deletion is signalled only by the presence of the deleted extension, not by its
            // content.
            retval.Deleted = deletedExtension.Any();

            retval.OwnerId = GetUserId( syndicationItem );

            var itemResponse = retval as ISyncItemResponse;
            if( itemResponse != null )
            {
                // Response-only fields are filled only when T is a response type: the first
                // submitted id, and all error messages joined by newlines.
                var submittedExtensions = syndicationItem.ElementExtensions.ReadElementExtensions<SubmittedIdExtension>( "submittedId", "http://services.lorvinix.com/sync/v1/" );
                if( submittedExtensions.Any() )
                {
                    Uri submittedId = submittedExtensions.First().Id;
                    itemResponse.SubmittedId = submittedId.ToString();
                }

                var errorExtensions = syndicationItem.ElementExtensions.ReadElementExtensions<ErrorExtension>( "error", "http://services.lorvinix.com/sync/v1/" );
                if( errorExtensions.Any() )
                {
                    itemResponse.ErrorMessage = errorExtensions.Select( x => x.Message ).Join( "\n" );
                }
            }

            return retval;
        }

        private static IEnumerable<ISyncItem> ToItems( SyndicationFeed responseFeed )
        {
            return responseFeed.IfNotNull( ( feed ) => feed.Items.Select( ( item ) => ToItem<ISyncItem>( item, SyncItem.CreateRequest ) ),
                                           Enumerable.Empty<ISyncItem>() );
        }

        private static IEnumerable<ISyncItemResponse> ToItemResponses( SyndicationFeed responseFeed )
        {
            return responseFeed.IfNotNull( ( feed ) => feed.Items.Select( ( item ) => ToItem<ISyncItemResponse>( item, SyncItemResponse.CreateResponse ) ),
                                           Enumerable.Empty<ISyncItemResponse>() );
        }

        /// <summary>
        /// Builds a relative path plus query, for example path "abc" with ("deleted","false") gives
        /// "abc?deleted=false", and with no parameters gives "abc" alone. Values are inserted as
        /// given, with no escaping.
        /// </summary>
        private static string CreatePathAndQuery( string strPath, params TupleStruct<string, string>[] queryParams )
        {
            var sbUri = new StringBuilder( strPath );
            if( queryParams.Any() ) { sbUri.Append( "?" ); }
            sbUri.Append( string.Join( "&", queryParams.Select( x => "{0}={1}".FormatInvariant( x.First, x.Second ) ).ToArray() ) );

            return sbUri.ToString();
        }

        private static SyndicationFeed GetFeed( HttpWebResponse response )
        {
            if( response == null ) { throw new ArgumentNullException( "response" ); }

            SyndicationFeed feed;
            // Reads the entire body as an Atom 1.0 feed while the stream is open; the caller
            // disposes the response.
            using( XmlReader reader = XmlReader.Create( response.GetResponseStream() ) )
            {
                var formatter = new Atom10FeedFormatter();
                formatter.ReadFrom( reader );
                feed = formatter.Feed;
            }

            return feed;
        }

        /// <summary>
        /// Sends GET when syndicationFeed is null and POST with the feed as body otherwise, then
        /// returns the parsed response feed.
        /// </summary>
        private SyndicationFeed SubmitRequest( SyndicationFeed syndicationFeed, DateTime? dtSince, DateTime? dtSinceCollaborating, IEnumerable<KeyValuePair<string, string>> headers, bool bExcludeDeleted )
        {
            var queryParams = new List<TupleStruct<string, string>>();
            if( dtSince.HasValue ) { queryParams.Add( TupleStruct.Create( "since", dtSince.Value.ToIso8601() ) ); }
            // Excluding deletions is sent as deleted=false, since FalseString lowercased is
            // "false".
            if( bExcludeDeleted )  { queryParams.Add( TupleStruct.Create( "deleted", Boolean.FalseString.ToLowerInvariant() ) ); }

            // The relative path is resolved against the service URI by standard URI rules, so the
            // user id replaces anything after the base's last slash.
            HttpWebRequest request = m_httpWebRequestFactory.CreateHttpWebRequest(
                new Uri( m_uriService, CreatePathAndQuery( m_strLorvinixUserId, queryParams.ToArray() ) ),
                new HttpWebRequestSettings() { Timeout = m_tsRequestTimeout });

            if( headers != null )
            {
                foreach( var header in headers ) { request.Headers.Add( header.Key, header.Value ); }
            }

            request.Method = syndicationFeed == null ? WebRequestMethods.Http.Get : WebRequestMethods.Http.Post;
            if( syndicationFeed != null )
            {
                request.ContentType = "application/atom+xml";
                // The body must be written before GetResponse is called; disposing the writer and
                // stream flushes the feed into the request.
                using( Stream stream = request.GetRequestStream() )
                using( XmlWriter writer = XmlWriter.Create( stream, new XmlWriterSettings() ) )
                {
                    syndicationFeed.GetAtom10Formatter().WriteTo( writer );
                }
            }

            try
            {
                using( HttpWebResponse response = (HttpWebResponse)request.GetResponse() )
                {
                    return GetFeed( response );
                }
            }
            catch( WebException ex )
            {
                // Only a timeout raises the shared timeout for later calls; the exception is still
                // rethrown unchanged for the caller's wrapping.
                if( ex.Status == WebExceptionStatus.Timeout )
                {
                    m_tsRequestTimeout = s_tsServerReceiveTimeout;
                }

                throw;
            }
        }
    }
}
