// Stand-in for the 3D helper library's MathUtils (not served): the two members 019 calls.
using System;
using System.Windows.Media.Media3D;

namespace _3DTools
{
	public static class MathUtils
	{
		/// <summary>
		/// The centre of a box.
		/// </summary>
		public static Point3D GetCenter(Rect3D box)
		{
			return new Point3D(box.X + box.SizeX / 2, box.Y + box.SizeY / 2, box.Z + box.SizeZ / 2);
		}

		public static double DegreesToRadians(double degrees)
		{
			return degrees * Math.PI / 180;
		}
	}
}
