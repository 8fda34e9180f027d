using System;
using Android.Graphics;
using Android.Views.Animations;
using Lorvinix.Flashcards.Core;

namespace Lorvinix.Flashcards
{
	/// <summary>
	/// An animation that rotates the view on the Y axis between two set angles
	/// This animation was created following the demo from the CommonsWare blog:
	/// http://commonsware.com/blog/2012/02/15/animation-comparison-api-3-2.html
	/// </summary>
	public class AndroidFlipAnimation : Animation
	{
		public enum FlipDirection
		{
			Left_Right,
			Right_Left
		}

		private const double c_scaleSpeed = 6;
		private readonly FlipDirection m_flipDirection;
		private readonly float m_scaleFactor;
		private readonly CardViewModel m_viewModel;
		/// <summary>
		/// Android Camera used for the rotation effect
		/// </summary>
		private Camera m_camera;
		//the x and y coords to be rotated about
		private float m_centerX;
		private float m_centerY;
		private bool m_ranViewLogic;

		/// <summary>
		/// Constructor for the animation
		/// </summary>
		/// <param name="viewModel">Card view model notified when the card flips over</param>
		/// <param name="flipDirection">Direction of the rotation</param>
		/// <param name="longestWidth">Longest width used to compute the scale factor</param>
		public AndroidFlipAnimation(CardViewModel viewModel, FlipDirection flipDirection, int longestWidth)
		{
			m_viewModel = viewModel;
			m_ranViewLogic = false;
			Duration = 250;
			FillAfter = true;
			Interpolator = new LinearInterpolator();
			m_flipDirection = flipDirection;
			// The smallest scale reached in the middle of the flip. For example, if longestWidth
			// is 480, the result is 0.7 - (0.33 - 0.333) ≈ 0.703. longestWidth must not be zero.
			m_scaleFactor = 0.7f - (0.33f - (160 / (float) longestWidth));
		}

		/// <summary>
		/// Ran when the animation is initialized
		/// </summary>
		/// <param name="width">Width of the view</param>
		/// <param name="height">Height of the view</param>
		/// <param name="parentWidth">Width of the view's parent</param>
		/// <param name="parentHeight">Height of the view's parent</param>
		public override void Initialize(int width, int height, int parentWidth, int parentHeight)
		{
			//Always call this to instantiate base values
			base.Initialize(width, height, parentWidth, parentHeight);

			//Setup variables
			m_centerX = width / 2;
			m_centerY = height / 2;
			m_camera = new Camera();
		}

		protected override void ApplyTransformation(float interpolatedTime, Transformation transformation)
		{
			// Maps time 0..1 to a turn of 0..180 degrees, with a negative sign for Right_Left.
			var normalizedRadians = Math.PI * interpolatedTime;
			var normalizedDegrees = normalizedRadians * (180 / Math.PI);
			var newDegrees = (float) normalizedDegrees;
			if (m_flipDirection == FlipDirection.Right_Left)
			{
				newDegrees = -newDegrees;
			}
			// At the halfway point the card faces edge-on. The view model is told exactly once to
			// show the other side, and the angle moves back by 180 degrees so the new face is not
			// drawn mirrored.
			if (interpolatedTime >= .5f)
			{
				if (!m_ranViewLogic)
				{
					m_viewModel.FlippingCard();
					m_ranViewLogic = true;
				}
				newDegrees -= 180;
			}

			var matrix = transformation.Matrix;
			m_camera.Save();
			m_camera.RotateY(newDegrees);
			m_camera.GetMatrix(matrix);
			m_camera.Restore();

			// The camera rotates around the origin, so the matrix is shifted so that the view's
			// center becomes the pivot.
			matrix.PreTranslate(-m_centerX, -m_centerY);
			matrix.PostTranslate(m_centerX, m_centerY);
			matrix.PreScale(GetScale(m_scaleFactor, interpolatedTime), GetScale(m_scaleFactor, interpolatedTime), m_centerX,
				m_centerY);
		}

		/// <summary>
		/// Scale is 1 at time 0, drops quickly toward max by halfway, and rises back to 1 at time
		/// 1. For example, at time 0.25 the scale is e^-1.5·(1-max)+max.
		/// </summary>
		private float GetScale(float max, float iter)
		{
			if (iter >= 0.5f)
			{
				return (float) Math.Exp((c_scaleSpeed * iter - c_scaleSpeed)) * (1 - max) + max;
			}
			return (float) Math.Exp(-c_scaleSpeed * iter) * (1 - max) + max;
		}
	}
}
