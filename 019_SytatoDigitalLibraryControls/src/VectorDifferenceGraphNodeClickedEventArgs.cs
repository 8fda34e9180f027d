/*
 * Carries the id of the clicked resource, and the arguments are always tied to
 * VectorDifferenceGraph2D.ResourceClickedEvent.
 */
using System;
using System.Windows;

namespace Sytato.DigitalLibrary.Controls
{
	public sealed class VectorDifferenceGraphNodeClickedEventArgs : RoutedEventArgs
	{
		public String ResourceId { get; private set; }
		public VectorDifferenceGraphNodeClickedEventArgs(String resourceId) : base(VectorDifferenceGraph2D.ResourceClickedEvent)
		{
			ResourceId = resourceId;
		}
	}
}
