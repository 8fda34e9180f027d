// Stand-in for the 3D helper library's Trackball (not served): dragging with the left button over the event source
// rotates the transform about the axis perpendicular to the drag; dragging with the right button zooms it.
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Media3D;

namespace _3DTools
{
	public sealed class Trackball
	{
		public Trackball()
		{
			m_rotation = new AxisAngleRotation3D(new Vector3D(0, 1, 0), 0);
			m_scale = new ScaleTransform3D(1, 1, 1);
			Transform = new Transform3DGroup { Children = { m_scale, new RotateTransform3D(m_rotation) } };
		}

		/// <summary>
		/// The transform to give the camera (or model): the drags' rotation and zoom.
		/// </summary>
		public Transform3D Transform { get; }

		/// <summary>
		/// The element whose mouse drags move the trackball.
		/// </summary>
		public FrameworkElement EventSource
		{
			get { return m_eventSource; }
			set
			{
				if (m_eventSource != null)
				{
					m_eventSource.MouseDown -= OnMouseDown;
					m_eventSource.MouseUp -= OnMouseUp;
					m_eventSource.MouseMove -= OnMouseMove;
				}
				m_eventSource = value;
				if (m_eventSource != null)
				{
					m_eventSource.MouseDown += OnMouseDown;
					m_eventSource.MouseUp += OnMouseUp;
					m_eventSource.MouseMove += OnMouseMove;
				}
			}
		}

		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			Mouse.Capture(m_eventSource, CaptureMode.Element);
			m_ptPrevious = e.GetPosition(m_eventSource);
		}

		private void OnMouseUp(object sender, MouseEventArgs e)
		{
			Mouse.Capture(m_eventSource, CaptureMode.None);
		}

		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			Point ptCurrent = e.GetPosition(m_eventSource);
			Vector delta = ptCurrent - m_ptPrevious;
			m_ptPrevious = ptCurrent;
			if (e.LeftButton == MouseButtonState.Pressed && delta.Length > 0)
			{
				// the drag turns the view about the axis perpendicular to it, a full width giving half a turn
				var axis = new Vector3D(delta.Y, delta.X, 0);
				double angle = 180 * delta.Length / Math.Max(1, m_eventSource.ActualWidth);
				Quaternion q = new Quaternion(m_rotation.Axis, m_rotation.Angle) * new Quaternion(axis, angle);
				m_rotation.Axis = q.Axis;
				m_rotation.Angle = q.Angle;
			}
			else if (e.RightButton == MouseButtonState.Pressed)
			{
				double scale = Math.Exp(delta.Y / 100);
				m_scale.ScaleX *= scale;
				m_scale.ScaleY *= scale;
				m_scale.ScaleZ *= scale;
			}
		}

		readonly AxisAngleRotation3D m_rotation;
		readonly ScaleTransform3D m_scale;
		FrameworkElement m_eventSource;
		Point m_ptPrevious;
	}
}
