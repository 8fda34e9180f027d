/*
 * Builds a typewriter-style string animation whose key frames are generated from its own
 * dependency properties instead of being added by hand. Every registered property uses the same
 * change callback, which rebuilds the whole key frame list, so the properties can be set in any
 * order. The frames are laid out in sequence: an optional blinking lead cursor, then one frame for
 * each revealed character, then an optional blinking trail cursor.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Sytato.Utility.Windows.Animations
{
    public class CursorStringAnimation : StringAnimationUsingKeyFrames
    {
        /// <summary>
        /// The default is an empty string, and while Text is empty CreateKeyFrames leaves the
        /// existing key frames as they are.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text",
            typeof (string),
            typeof (CursorStringAnimation),
            new PropertyMetadata(
                "",
                OnKeyFrameValueChanged)
            );

        public CursorStringAnimation()
        {
        }

        public string Text
        {
            get { return (string) GetValue(TextProperty); }
            set
            {
                // Null is refused because CreateKeyFrames reads Text.Length.
                if (value == null)
                    throw new ArgumentNullException("value");

                SetValue(TextProperty, value);
            }
        }

        public static readonly DependencyProperty CursorProperty = DependencyProperty.Register(
            "Cursor",
            typeof(string),
            typeof(CursorStringAnimation),
            new PropertyMetadata(
                "_",
                OnKeyFrameValueChanged));

        public string Cursor
        {
            get { return (string) GetValue(CursorProperty); }
            set { SetValue(CursorProperty, value); }
        }

        /// <summary>
        /// Blinks per second, passed to AddCursorBlink for both the lead and the trail cursor.
        /// </summary>
        public static readonly DependencyProperty CursorSpeedProperty = DependencyProperty.Register(
            "CursorSpeed",
            typeof(int),
            typeof(CursorStringAnimation),
            new PropertyMetadata(
                1,
                OnKeyFrameValueChanged));

        public int CursorSpeed
        {
            get { return (int) GetValue(CursorSpeedProperty); }
            set
            {
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("value");

                SetValue(CursorSpeedProperty, value);
            }
        }

        /// <summary>
        /// Characters revealed per second.
        /// </summary>
        public static readonly DependencyProperty CharacterSpeedProperty = DependencyProperty.Register(
            "CharacterSpeed",
            typeof(int),
            typeof(CursorStringAnimation),
            new PropertyMetadata(
                1,
                OnKeyFrameValueChanged));

        public int CharacterSpeed
        {
            get { return (int) GetValue(CharacterSpeedProperty); }
            set
            {
                // Zero would make the per-character interval in CreateKeyFrames infinite.
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("value");

                SetValue(CharacterSpeedProperty, value);
            }
        }

        /// <summary>
        /// The lead cursor blinks only when this is above zero. It also delays every character
        /// frame by this amount.
        /// </summary>
        public static readonly DependencyProperty LeadCursorDurationProperty = DependencyProperty.Register(
            "LeadCursorDuration",
            typeof(TimeSpan),
            typeof(CursorStringAnimation),
            new PropertyMetadata(
                TimeSpan.FromSeconds(0),
                OnKeyFrameValueChanged));
 
        public TimeSpan LeadCursorDuration
        {
            get { return (TimeSpan) GetValue(LeadCursorDurationProperty); }
            set { SetValue(LeadCursorDurationProperty, value); }
        }

        public static readonly DependencyProperty TrailCursorDurationProperty = DependencyProperty.Register(
            "TrailCursorDuration",
            typeof(TimeSpan),
            typeof(CursorStringAnimation),
            new PropertyMetadata(
                TimeSpan.FromSeconds(0),
                OnKeyFrameValueChanged));

        public TimeSpan TrailCursorDuration
        {
            get { return (TimeSpan) GetValue(TrailCursorDurationProperty); }
            set { SetValue(TrailCursorDurationProperty, value); }
        }


        /// <summary>
        /// Each property change rebuilds the frames from the current values, so the last change
        /// decides the result.
        /// </summary>
        private static void OnKeyFrameValueChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ((CursorStringAnimation)sender).CreateKeyFrames();
        }

        private void CreateKeyFrames()
        {
            // Only add the keyframes if there's some text to animate
            if (Text.Length > 0)
            {
                // Clearing first makes a rebuild replace the old frames instead of appending to
                // them.
                KeyFrames.Clear();

                // Animate the lead-in cursor if one exists
                if (LeadCursorDuration.TotalSeconds > 0)
                {
                    // No frame exists yet, so the blink starts at zero on empty text and shows
                    // only the cursor.
                    AddCursorBlink(CursorSpeed, LeadCursorDuration);
                }

                string text = Text;
                int cch = text.Length;
                // For example, with CharacterSpeed 4, text "abc", the default cursor "_" and no
                // lead, the frames are "a_" at 0.25 s, "ab_" at 0.5 s and "abc" at 0.75 s.
                double tsChar = 1.0f / CharacterSpeed;

                for (int i = 0; i < cch; i++)
                {
                    string s;

                    s = text.Substring(0, i + 1);
                    // don't add a cursor at the end
                    if (i != cch - 1)
                    {
                        s += this.Cursor;
                    }
                    KeyFrames.Add(
                        new DiscreteStringKeyFrame(s,
                            KeyTime.FromTimeSpan(LeadCursorDuration + TimeSpan.FromSeconds((i + 1) * tsChar)))
                        );
                }

                // Animate the trail-out cursor if one exists
                if (TrailCursorDuration.TotalSeconds > 0)
                {
                    // The trail blink alternates the full text with and without the cursor,
                    // starting one blink interval after the last character frame.
                    AddCursorBlink(CursorSpeed, TrailCursorDuration);
                }
            }
        }

        private void AddCursorBlink(int nBlinksPerSecond, TimeSpan tsBlinkDuration)
        {
            // calculate the number of blinks we want in our duration
            int numBlinks = Math.Max(1, (int) (tsBlinkDuration.TotalSeconds*nBlinksPerSecond));
            // Each blink lasts tsBlink seconds: the cursor shows for the first half and is hidden
            // for the second. For example, 2 s at 3 blinks per second gives 6 blinks of about
            // 0.333 s, with the cursor on at 0 and off at about 0.167 s. The blink count is
            // truncated but kept at one or more, so 1.5 s at 1 per second gives a single 1.5 s blink.
            double tsBlink = tsBlinkDuration.TotalSeconds/numBlinks;

            string text = String.Empty;
            TimeSpan tsStart = TimeSpan.FromSeconds(0);

            // The blink starts one blink interval after the last frame so that frame stays
            // visible, and it blinks on that frame's text.
            if (KeyFrames.Count > 0)
            {
                StringKeyFrame lastFrame = KeyFrames[KeyFrames.Count - 1];
                tsStart = lastFrame.KeyTime.TimeSpan + TimeSpan.FromSeconds(tsBlink);
                text = lastFrame.Value;
            }

            String textWithCursor = text + Cursor;
            for (int i = 0; i < numBlinks; i++)
            {
                TimeSpan tsAnimation = TimeSpan.FromSeconds(i*tsBlink) + tsStart;
                KeyFrames.Add(new DiscreteStringKeyFrame(textWithCursor, tsAnimation));
                // Each blink is a pair of frames: text plus cursor at the start of the interval,
                // then the bare text at its midpoint.
                KeyFrames.Add(new DiscreteStringKeyFrame(text, tsAnimation + TimeSpan.FromSeconds(tsBlink/2)));
            }
        }
    }
}
