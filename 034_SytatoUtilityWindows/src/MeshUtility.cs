using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// Builds 3D meshes.
	/// </summary>
	public static class MeshUtility
	{
		/// <summary>
		/// Creates a unit sphere centred on the origin, cut into the given numbers of slices (around the vertical axis)
		/// and stacks (from pole to pole), with normals and texture coordinates.
		/// </summary>
		public static MeshGeometry3D CreateSphere(int nSlices, int nStacks)
		{
			if (nSlices < 3 || nStacks < 2)
				throw new ArgumentOutOfRangeException(nSlices < 3 ? "nSlices" : "nStacks");

			var mesh = new MeshGeometry3D();
			for (int nStack = 0; nStack <= nStacks; nStack++)
			{
				double fPhi = Math.PI * nStack / nStacks;
				for (int nSlice = 0; nSlice <= nSlices; nSlice++)
				{
					double fTheta = 2 * Math.PI * nSlice / nSlices;
					var normal = new Vector3D(Math.Sin(fPhi) * Math.Cos(fTheta), Math.Cos(fPhi), Math.Sin(fPhi) * Math.Sin(fTheta));
					mesh.Positions.Add((Point3D) normal);
					mesh.Normals.Add(normal);
					mesh.TextureCoordinates.Add(new Point((double) nSlice / nSlices, (double) nStack / nStacks));
				}
			}
			for (int nStack = 0; nStack < nStacks; nStack++)
			{
				for (int nSlice = 0; nSlice < nSlices; nSlice++)
				{
					int n0 = nStack * (nSlices + 1) + nSlice;
					int n1 = n0 + nSlices + 1;
					mesh.TriangleIndices.Add(n0);
					mesh.TriangleIndices.Add(n0 + 1);
					mesh.TriangleIndices.Add(n1);
					mesh.TriangleIndices.Add(n0 + 1);
					mesh.TriangleIndices.Add(n1 + 1);
					mesh.TriangleIndices.Add(n1);
				}
			}
			return mesh;
		}
	}
}
