/*
 * Slides a card up and out of its parent while tilting it 45 degrees, or, with the reverse flag,
 * brings it back in along the mirrored path. Both constructors build a translate child and a
 * rotate child, add them to the set, and give the set one duration and one interpolator.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;
using Android.Content.Res;
using Android.Graphics;

namespace Lorvinix.Flashcards
{
	internal sealed class AndroidNextCardAnimation : AnimationSet
	{
		public AndroidNextCardAnimation(bool shareInterpolator) : base(shareInterpolator)
		{
			// Moves right by half the parent's width and up by the parent's full height, while the
			// rotation pivots on the card's bottom-right corner.
			m_translateAnimation = new TranslateAnimation(Dimension.RelativeToSelf, 0, Dimension.RelativeToParent, 0.5f,
				Dimension.RelativeToSelf, 0, Dimension.RelativeToParent, -1);
			m_rotateAnimation = new RotateAnimation(0, 45, Dimension.RelativeToSelf, 1, Dimension.RelativeToSelf, 1);
			AddAnimation(m_translateAnimation);
			AddAnimation(m_rotateAnimation);
			Duration = c_duration;
			Interpolator = new AccelerateInterpolator();
		}

		public AndroidNextCardAnimation(bool shareInterpolator, bool reverseAnimation) : base(shareInterpolator)
		{
			if (!reverseAnimation)
			{
				m_translateAnimation = new TranslateAnimation(Dimension.RelativeToSelf, 0, Dimension.RelativeToParent, 0.5f,
					Dimension.RelativeToSelf, 0, Dimension.RelativeToParent, -1);
				m_rotateAnimation = new RotateAnimation(0, 45, Dimension.RelativeToSelf, 1, Dimension.RelativeToSelf, 1);
			}

			else
			{
				// Starts half the card's width to the right and one card height up, ends at the
				// card's own place, and undoes the tilt from 45 to 0 degrees.
				m_translateAnimation = new TranslateAnimation(Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToParent, 0,
					Dimension.RelativeToSelf, -1, Dimension.RelativeToParent, 0);
				m_rotateAnimation = new RotateAnimation(45, 0, Dimension.RelativeToSelf, 1, Dimension.RelativeToSelf, 1);
			}
			AddAnimation(m_translateAnimation);
			AddAnimation(m_rotateAnimation);
			Duration = c_duration;
			Interpolator = new DecelerateInterpolator();
		}

		protected override void ApplyTransformation(float interpolatedTime, Transformation t)
		{
		}

		private const long c_duration = 500;
		private readonly RotateAnimation m_rotateAnimation;
		private readonly TranslateAnimation m_translateAnimation;
	}
}
