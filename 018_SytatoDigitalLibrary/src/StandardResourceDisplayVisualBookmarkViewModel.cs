/*
 * Lets visual bookmarks work against a ResourceDisplay. It reports the display's current position
 * and maps a bookmark to its relative position in the resource. Navigation and preview requests
 * become single-click, hover or leave actions sent through the action callback given at
 * construction. After DetachDisplay both the display and the callback are null, so CurrentPosition
 * returns null and actions are dropped.
 */
using System;
using System.Windows;
using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
    public class StandardResourceDisplayVisualBookmarkViewModel : VisualBookmarkViewModel
    {
        public StandardResourceDisplayVisualBookmarkViewModel( string strKey, ResourceDisplay display, Action<ResourceDisplayActionEventArgs> method )
            : base( strKey )
        {
            m_display = display; //required
            m_displayAction = method; //required
        }

        public void DetachDisplay()
        {
            // The base timer is stopped whether or not a display is still attached.
            StopTimer();

            if( m_display != null )
            {
                m_display = null;
                m_displayAction = null;
            }
        }

        public override VisualBookmarkPosition CurrentPosition
        {
            get
            {
                if ( m_display == null ) 
                    return null;

                return new VisualBookmarkPosition( m_display.CurrentPosition );
            }
        }

        public override double GetBookmarkRelativePosition( VisualBookmark bookmark )
        {
            // Returns -1 when the bookmark, its position, the inner position or its relative
            // position is missing. The value passes through float?, so it is returned at float
            // precision.
            if ( bookmark == null )
                return -1;

            var vbp = bookmark.Position;
            if ( vbp == null )
                return -1;

            var pos = vbp.Position;
            if ( pos == null )
                return -1;

            return ( float? ) ( pos.RelativeResourcePosition ) ?? -1;
        }

        public override void NavigateToBookmarkPosition( VisualBookmark bookmark )
        {
            // Navigation acts as a single click on a link region at the bookmark's position. Here
            // the bookmark and its Position must be non-null, unlike in
            // GetBookmarkRelativePosition.
            if ( m_displayAction != null )
            {
                m_displayAction( new ResourceDisplayActionEventArgs
                {
                    Action = ResourceDisplayAction.SingleClick,
                    Region = new VisualBookmarkResourceDisplayRegion( m_display, bookmark.Position.Position ),
                    IsLink = true,
                } );
            }
        }

        public override void ShowBookmarkPreview( VisualBookmark bookmark, Point screenPoint )
        {
            if ( m_displayAction != null )
            {
                // send a leave event if the bookmark is null, otherwise we dont know that 
                // we should remove the popup on the Mac
                //
                if( bookmark == null )
                {
                    m_displayAction( new ResourceDisplayActionEventArgs
                    {
                        Action = ResourceDisplayAction.Leave,
                    } );
                }
                else
                {
                    // Any other bookmark raises a hover on the same kind of link region that
                    // navigation clicks.
                    m_displayAction( new ResourceDisplayActionEventArgs
                    {
                        Action = ResourceDisplayAction.Hover,
                        Region = new VisualBookmarkResourceDisplayRegion( m_display, bookmark.Position.Position ),
                        IsLink = true,
                    } );
                }
            }
        }

        private ResourceDisplay m_display;
        private Action<ResourceDisplayActionEventArgs> m_displayAction;
    }
}
