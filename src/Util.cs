/*
 * Static helpers for an OpenGL/GLUT scene: bitmap text, a timestamp, world/window coordinate
 * conversion through the current GL state, and 2D point-in-polygon and box-overlap tests.
 */
using System;
using System.Collections.Generic;

using Tao.FreeGlut;
using Tao.OpenGl;

namespace cg
{
	public static class Util
	{
		public static void DrawBitmapString (string s, double x, double y)
		{
			// Each glutBitmapCharacter call advances the raster position, so one glRasterPos2d
			// lays out the whole string; this overload always uses 10-point Helvetica.
			Gl.glRasterPos2d (x, y);
			for (int i = 0, len = s.Length; i < len; i++)
			{
				Glut.glutBitmapCharacter (Glut.GLUT_BITMAP_HELVETICA_10, s[i]);
			}
		}

		public static void DrawBitmapString (string s, double x, double y, IntPtr font)
		{
			Gl.glRasterPos2d (x, y);
			for (int i = 0, len = s.Length; i < len; i++)
			{
				Glut.glutBitmapCharacter (font, s[i]);
			}
		}

		/// <summary>
		/// Draws each line in the default font at the same x; y 100 with delta -12 puts lines at
		/// 100, 88, 76.
		/// </summary>
		public static void DrawBitmapStringVector (List<string> sl, double x, double y, double delta)
		{
			foreach (string s in sl)
			{
				DrawBitmapString (s, x, y);
				y += delta;
			}
		}

		public static long GetSystemTime ()
		{
			// Local time in 100-nanosecond ticks.
			return DateTime.Now.Ticks;
		}

		public static void WorldToScreenCoordinates (double wx, double wy, double wz,
		                                             out double sx, out double sy, out double sz)
		{
			int[] viewport = new int[4];
			double[] modelview = new double[16];
			double[] projection = new double[16];

			// Uses the matrices and viewport in effect at call time, so results match drawing only
			// under the same transforms.
			Gl.glGetDoublev (Gl.GL_MODELVIEW_MATRIX, modelview);
			Gl.glGetDoublev (Gl.GL_PROJECTION_MATRIX, projection);
			Gl.glGetIntegerv (Gl.GL_VIEWPORT, viewport);
			Glu.gluProject (wx, wy, wz, modelview, projection, viewport, out sx, out sy, out sz);
		}

		public static void ScreenToWorldCoordinates (double sx, double sy, double sz,
		                                             out double wx, out double wy, out double wz)
		{
			int[] viewport = new int[4];
			double[] modelview = new double[16];
			double[] projection = new double[16];

			Gl.glGetDoublev (Gl.GL_MODELVIEW_MATRIX, modelview);
			Gl.glGetDoublev (Gl.GL_PROJECTION_MATRIX, projection);
			Gl.glGetIntegerv (Gl.GL_VIEWPORT, viewport);
			Glu.gluUnProject (sx, sy, sz, modelview, projection, viewport, out wx, out wy, out wz);
		}

		public static bool IsPointInPolygon (Vectord<_2D> point, Vectord<_2D> [] polygon)
		{
			bool inside = false;
			double x = point[0];
			double y = point[1];

			// Even-odd ray casting: j trails i from the last vertex, so every edge, closing one
			// included, is tested.
			for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
			{
				// Get next polygon's vertices.
				Vectord<_2D> current = polygon[i];
				double xi = current[0];
				double yi = current[1];
				Vectord<_2D> next = polygon[j];
				double xj = next[0];
				double yj = next[1];

				// The half-open y test counts a vertex on the ray once and skips horizontal edges,
				// so yj - yi is never zero here. Square (0;0),(2;0),(2;2),(0;2) with point (1;1):
				// only the x = 2 edge lies right of it, one flip, true.
				if (((yi <= y && y < yj) || (yj <= y && y < yi)) &&
					(x < (xj - xi) * (y - yi) / (yj - yi) + xi))
				{
					inside = !inside;
				}
			}
			return inside;
		}

		public static bool IsAABBoxCollision(Vectord<_2D> bottomleft0, Vectord<_2D> topright0,
		                                     Vectord<_2D> bottomleft1, Vectord<_2D> topright1)
		{
			return (ProjectionDistance (bottomleft0[0], topright0[0], bottomleft1[0], topright1[0]) <= 0 &&
				ProjectionDistance (bottomleft0[1], topright0[1], bottomleft1[1], topright1[1]) <= 0);
		}

		private static double ProjectionDistance (double minA, double maxA, double minB, double maxB)
		{
		   // Gap between two intervals, negative on overlap and 0 when touching: [0,2],[1,3] give
		   // -1; [0,1],[2,3] give 1.
		   return (minA < minB) ? minB - maxA : minA - maxB;
		}
	}
}
