// Stand-in for the iOS host: MonoTouch.CoreGraphics and MonoTouch.CoreAnimation. Geometry is
// kept; drawing does nothing. Not the real platform.
using System;
using System.Drawing;

namespace MonoTouch.CoreGraphics
{
	public static class RectangleFExtensions
	{
		public static float GetMidX (this RectangleF r) { return r.X + r.Width / 2; }
		public static float GetMidY (this RectangleF r) { return r.Y + r.Height / 2; }
		public static float GetMaxY (this RectangleF r) { return r.Bottom; }
		public static RectangleF Inset (this RectangleF r, float dx, float dy)
		{
			return new RectangleF (r.X + dx, r.Y + dy, r.Width - 2 * dx, r.Height - 2 * dy);
		}
	}

	public struct CGAffineTransform
	{
		float sx, sy;
		public float ScaleX { get { return sx == 0 && sy == 0 ? 1 : sx; } }
		public float ScaleY { get { return sx == 0 && sy == 0 ? 1 : sy; } }
		public static CGAffineTransform MakeIdentity () { return new CGAffineTransform { sx = 1, sy = 1 }; }
		public void Scale (float x, float y)
		{
			float ox = ScaleX, oy = ScaleY;
			sx = ox * x;
			sy = oy * y;
		}
	}

	public class CGPath : IDisposable
	{
		public RectangleF BoundingBox { get; set; }
		/// <summary>
		/// Only the bounding box of the added rectangles is kept, whereas a CoreGraphics path
		/// records each rectangle as segments.
		/// </summary>
		public void AddRect (RectangleF r) { BoundingBox = BoundingBox.IsEmpty ? r : RectangleF.Union (BoundingBox, r); }
		public void Dispose () {}
	}

	public class CGColorSpace : IDisposable
	{
		public static CGColorSpace CreateDeviceRGB () { return new CGColorSpace (); }
		public void Dispose () {}
	}

	public class CGGradient : IDisposable
	{
		public CGGradient (CGColorSpace colorspace, float[] components) {}
		public CGGradient (CGColorSpace colorspace, float[] components, float[] locations) {}
		public void Dispose () {}
	}

	public enum CGBlendMode { Normal }

	/// <summary>
	/// Every drawing call here has an empty body, unlike CoreGraphics, where FillRect, Clip and the
	/// others act on the context.
	/// </summary>
	public class CGContext
	{
		public void AddPath (CGPath path) {}
		public void Clip () {}
		public void DrawLinearGradient (CGGradient gradient, PointF start, PointF end, int options) {}
		public void FillRect (RectangleF rect) {}
		public void ReplacePathWithStrokedPath () {}
		public void SaveState () {}
		public void RestoreState () {}
		public void SetLineWidth (float w) {}
	}
}

namespace MonoTouch.CoreAnimation
{
	public struct CATransform3D
	{
		public float m11, m22, m33;
		public static CATransform3D MakeScale (float sx, float sy, float sz) { return new CATransform3D { m11 = sx, m22 = sy, m33 = sz }; }
	}

	public class CALayer
	{
		public float CornerRadius { get; set; }
		public bool MasksToBounds { get; set; }
		public CATransform3D Transform { get; set; } = CATransform3D.MakeScale (1, 1, 1);
	}
}
