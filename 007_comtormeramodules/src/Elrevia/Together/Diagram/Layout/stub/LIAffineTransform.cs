/*
 * Holds a 2D affine matrix in six doubles, read and written in the order m00, m10, m01, m11, m02,
 * m12 by the array constructor and by getMatrix. The default constructor yields the identity
 * through a 1, 1 scale.
 */
using System.Drawing;
namespace Elrevia.Together.Diagram.Layout.stub
{
	public class LIAffineTransform
	{
		public LIAffineTransform(double[] d)
		{
			m00 = d[0];
			m10 = d[1];
			m01 = d[2];
			m11 = d[3];
			m02 = d[4];
			m12 = d[5];
		}

		public LIAffineTransform()
		{
			setToScale(1, 1);
		}

		public void setToScale(double sx, double sy)
		{
			m00 = sx;
			m10 = 0.0;
			m01 = 0.0;
			m11 = sy;
			m02 = 0.0;
			m12 = 0.0;
		}

		public void setToTranslation(double shiftX, double shiftY)
		{
			m00 = 1.0;
			m10 = 0.0;
			m01 = 0.0;
			m11 = 1.0;
			m02 = shiftX;
			m12 = shiftY;
		}

		public void setTransform(double m00, double m10, double m01,
			double m11, double m02, double m12)
		{
			this.m00 = m00;
			this.m10 = m10;
			this.m01 = m01;
			this.m11 = m11;
			this.m02 = m02;
			this.m12 = m12;
		}

		public void getMatrix(double[] matrix)
		{
			matrix[0] = m00;
			matrix[1] = m10;
			matrix[2] = m01;
			matrix[3] = m11;
			matrix[4] = m02;
			matrix[5] = m12;
		}



		private Point transform(Point p)
		{
			double x = p.X;
			double y = p.Y;
			return new Point((int) (x + m02), (int) (y + m12));
		}


		private Size transform(Size size)
		{
			double w = size.Width;
			double h = size.Height;
			return new Size((int) (w * m00), (int) (h * m11));
		}

		public void transform(double[] srcCoords, double[] dstCoords,
												int nPoints)
		{
			for (int i = 0; i < nPoints; i++)
			{
				double x = srcCoords[i*2];
				double y = srcCoords[i*2+1];
				// Applies the full matrix to each interleaved (x, y) pair, so nPoints of 2 reads
				// indices 0 to 3; a translation of (5, 7) maps (1, 2) to (6, 9).
				dstCoords[i*2] = m00*x+m01*y+m02;
				dstCoords[i*2+1] = m10*x+m11*y+m12;
			}
		}

		public Rectangle transform(Rectangle r)
		{
			// Rectangles use only part of the matrix: the location is shifted by m02 and m12, the
			// size is scaled by m00 and m11, and the int casts truncate toward zero.
			return new Rectangle(transform(r.Location), transform(r.Size));
		}

		private double m00;
		private double m01;
		private double m10;
		private double m11;
		private double m02;
		private double m12;
	}
}
