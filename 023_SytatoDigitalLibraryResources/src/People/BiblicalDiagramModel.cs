/*
 * Holds a diagram's references to other data and its related knowledge-base events alongside the
 * nodes and edges kept by DiagramModel, and can render itself to a square bitmap. Rendering wraps
 * this model in a Diagram control, lays the control out at its natural size, draws it into a
 * bitmap and crops around a chosen node.
 */
using System.Collections.Generic;

namespace Sytato.DigitalLibrary.Resources.People
{
	using Sytato.DataTypes;
	using Sytato.DataTypes.Specific;
	using Sytato.Utility.ViewModels;
	using System.Collections.ObjectModel;
	using System.Linq;

	public class BiblicalDiagramModel : DiagramModel
	{
		#region Private Fields

		/// <summary>
		/// Stays null when the constructor is given null, so callers of References and Events must
		/// handle null rather than an empty list.
		/// </summary>
		private readonly ReadOnlyCollection<DataTypeReference> m_references;
		private readonly ReadOnlyCollection<BibleKnowledgebaseReference> m_events;

		#endregion Private Fields

		#region Public Constructors

		public BiblicalDiagramModel ( string title, 
			string currentPerson, 
			IEnumerable<DiagramNodeModel> nodes, 
			IEnumerable<DiagramEdgeModel> edges, 
			IEnumerable<DataTypeReference> references, 
			IEnumerable<BibleKnowledgebaseReference> events
			) : base ( title, currentPerson, nodes, edges )
		{
			// Each sequence is copied into a list once here, so later changes to the caller's
			// collection don't show through the properties.
			if ( references != null )
				m_references = references.ToList ().AsReadOnly ();

			if ( events != null )
				m_events = events.ToList ().AsReadOnly ();
		}

		#endregion Public Constructors

		#region Public Properties

		public ReadOnlyCollection<DataTypeReference> References
		{
			get{ return m_references; }
		}

		public ReadOnlyCollection<BibleKnowledgebaseReference> Events
		{
			get{ return m_events; }
		}

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Renders the diagram with the skin at the scale and crops a square of the size (in pixels) centred on the node
		/// of the id (on the middle of the diagram when it has no such node), kept within the diagram.
		/// </summary>
		public System.Windows.Media.Imaging.BitmapSource CreateCroppedBitmapSource(Sytato.Utility.Windows.Controls.DiagramSkin skin, double fScale, int nSize, string strCenterNodeId)
		{
			var diagram = new Sytato.Utility.Windows.Controls.Diagram { Model = this, Skin = skin, LayoutTransform = new System.Windows.Media.ScaleTransform(fScale, fScale) };
			// Measuring with unbounded space lets the diagram take its natural size; the arrange
			// and UpdateLayout that follow run before rendering and before node points are read.
			diagram.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
			diagram.Arrange(new System.Windows.Rect(diagram.DesiredSize));
			diagram.UpdateLayout();

			// Max with 1.0 keeps the bitmap at least one unit wide and high when the diagram has
			// no size.
			var bitmap = Sytato.Utility.Windows.RenderTargetBitmapUtility.Create(System.Math.Max(1.0, diagram.DesiredSize.Width), System.Math.Max(1.0, diagram.DesiredSize.Height));
			bitmap.Render(diagram);

			System.Windows.Point? ptNode = diagram.GetNodeSnapPoint(strCenterNodeId);
			// The node point is multiplied by fScale to match the scaled render. Example: a 1000
			// by 600 pixel bitmap, nSize 400, fScale 2 and a node at (50, 280) give centre (100,
			// 560); left is clamped from -100 to 0 and top from 360 to 200, so the crop is 400 by
			// 400 at (0, 200).
			double fCenterX = ptNode.HasValue ? ptNode.Value.X * fScale : bitmap.PixelWidth / 2.0;
			double fCenterY = ptNode.HasValue ? ptNode.Value.Y * fScale : bitmap.PixelHeight / 2.0;
			// A size larger than the bitmap shrinks to the bitmap's own width or height, so the
			// crop never asks for pixels outside it.
			int nWidth = System.Math.Min(nSize, bitmap.PixelWidth);
			int nHeight = System.Math.Min(nSize, bitmap.PixelHeight);
			int nLeft = System.Math.Max(0, System.Math.Min(bitmap.PixelWidth - nWidth, (int) (fCenterX - nWidth / 2.0)));
			int nTop = System.Math.Max(0, System.Math.Min(bitmap.PixelHeight - nHeight, (int) (fCenterY - nHeight / 2.0)));
			var cropped = new System.Windows.Media.Imaging.CroppedBitmap(bitmap, new System.Windows.Int32Rect(nLeft, nTop, nWidth, nHeight));
			// Freezing makes the cropped bitmap read-only so it can be used from other threads.
			cropped.Freeze();
			return cropped;
		}

		#endregion Public Methods
	}
}
