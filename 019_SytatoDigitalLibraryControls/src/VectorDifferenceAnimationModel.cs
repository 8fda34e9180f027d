/*
 * Holds rotation state for a 3D view as change-notifying properties: two quaternions, three
 * axis-angle rotations about X, Y and Z, a quaternion rotation, a transform group and a
 * storyboard. Each setter writes through SetPropertyField, using the matching name from the static
 * string fields. BeginAnimation does not animate over time; it replaces Rotation3D with one
 * rotation halfway between From and To.
 */
using System.Windows;
using System.Windows.Media.Media3D;
using System.Windows.Media.Animation;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Controls
{
    public sealed class VectorDifferenceAnimationModel : DataModel
    {
        /// <summary>
        /// These property names are taken from lambda expressions rather than string literals, so
        /// the name passed to SetPropertyField follows the property it reads.
        /// </summary>
        public static readonly string FromQuaternionProperty = ExpressionUtility.GetPropertyName((VectorDifferenceAnimationModel x) => x.From);
        public static readonly string ToQuaternionProperty = ExpressionUtility.GetPropertyName((VectorDifferenceAnimationModel x) => x.To);
        public static readonly string RotationXProperty = ExpressionUtility.GetPropertyName((VectorDifferenceAnimationModel x) => x.RotationX);
        public static readonly string RotationYProperty = ExpressionUtility.GetPropertyName((VectorDifferenceAnimationModel x) => x.RotationY);
        public static readonly string RotationZProperty = ExpressionUtility.GetPropertyName((VectorDifferenceAnimationModel x) => x.RotationZ);
        public static readonly string RotationProperty = ExpressionUtility.GetPropertyName((VectorDifferenceAnimationModel x) => x.Rotation3D);
        public static readonly string TransformationsProperty = ExpressionUtility.GetPropertyName((VectorDifferenceAnimationModel x) => x.Transformations);
        public static readonly string StoryboardProperty = ExpressionUtility.GetPropertyName((VectorDifferenceAnimationModel x) => x.Storyboard);

        private Quaternion m_quatFrom;
        private Quaternion m_quatTo;
        private AxisAngleRotation3D m_rotationX;
        private AxisAngleRotation3D m_rotationY;
        private AxisAngleRotation3D m_rotationZ;
        private QuaternionRotation3D m_quatRotation;
        private Transform3DGroup m_transformations;
        private Storyboard m_storyboard;

        public VectorDifferenceAnimationModel()
        {
            // From and To start as default quaternions. Calling BeginAnimation before they are set
            // therefore interpolates between two defaults.
            m_quatFrom = default(Quaternion);
            m_quatTo = default(Quaternion);
            m_quatRotation = new QuaternionRotation3D();
            // Each axis rotation starts at zero degrees about its unit axis, so it is neutral
            // until its angle changes.
            m_rotationX = new AxisAngleRotation3D(new Vector3D(1, 0, 0), 0);
            m_rotationY = new AxisAngleRotation3D(new Vector3D(0, 1, 0), 0);
            m_rotationZ = new AxisAngleRotation3D(new Vector3D(0, 0, 1), 0);
            // The group is created empty, and nothing in this class adds the three axis rotations
            // or Rotation3D to it. It is assigned through the property, unlike the rotations,
            // which are set straight into their fields.
            Transformations = new Transform3DGroup();
        }

        public void BeginAnimation()
        {
            // Slerp with t = 0.5 gives the midpoint on the arc between the two orientations. For
            // example, from the identity to 90° about Y it gives 45° about Y.
            var anim = Quaternion.Slerp(From, To, 0.5);
            // A new QuaternionRotation3D object is assigned instead of changing the existing one,
            // so the setter raises notification and bindings pick up the new rotation.
            Rotation3D = new QuaternionRotation3D(anim);
        }

        public Quaternion From
        {
            get { return m_quatFrom; }
            set { SetPropertyField(FromQuaternionProperty, value, ref m_quatFrom); }
        }

        public Quaternion To
        {
            get { return m_quatTo; }
            set { SetPropertyField(ToQuaternionProperty, value, ref m_quatTo); }
        }

        public AxisAngleRotation3D RotationX
        {
            get { return m_rotationX; }
            set { SetPropertyField(RotationXProperty, value, ref m_rotationX); }
        }

        public AxisAngleRotation3D RotationY
        {
            get { return m_rotationY; }
            set { SetPropertyField(RotationYProperty, value, ref m_rotationY); }
        }

        public AxisAngleRotation3D RotationZ
        {
            get { return m_rotationZ; }
            set { SetPropertyField(RotationZProperty, value, ref m_rotationZ); }
        }

        public QuaternionRotation3D Rotation3D
        {
            get { return m_quatRotation; }
            set { SetPropertyField(RotationProperty, value, ref m_quatRotation); }
        }

        public Transform3DGroup Transformations
        {
            get { return m_transformations; }
            set { SetPropertyField(TransformationsProperty, value, ref m_transformations); }
        }

        public Storyboard Storyboard
        {
            get { return m_storyboard; }
            set { SetPropertyField(StoryboardProperty, value, ref m_storyboard); }
        }
    }
}
