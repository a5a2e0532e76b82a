/*
 * Planar geometry helpers built on System.Drawing PointF and RectangleF: they lay bar marks along
 * lines and polylines; build, intersect and offset lines; test rectangles and segments; fit
 * circles and fillets; and normalize angles. Most line work uses the implicit form a·x + b·y + c =
 * 0, with a = y1 − y2, b = x2 − x1 and c = x1·y2 − x2·y1, as built by CalLineABC; the sign of that
 * expression at a point tells which side of the line the point is on. The AlignToDots methods take
 * the offsets of a SteelAlign and pin each one to a line by solving that form for the missing
 * coordinate. Intersections, offsets, fillets and circle fits all build coefficients and pass them
 * to XLineLine. The class keeps no state, several methods rewrite ref or out arrays, and many
 * report degenerate input by throwing a plain Exception.
 */
using System;
using System.Drawing;
using CalveFen.SteelBarDef;
using System.Collections.Generic;

namespace CalveFen {
	public static class Geometry {
		public static float NormalizeAngle2PI(float angle) {
			// Each pass adds or subtracts 2π until the value lies in [0, 2π]; both ends are kept,
			// so 2π stays 2π. For example, −π/2 becomes 3π/2. A NaN fails both tests and comes
			// back unchanged.
			while (angle < 0 || angle > 2 * (float)Math.PI) {
				if (angle < 0) {
					angle += 2 * (float)Math.PI;
				}
				if (angle > 2 * (float)Math.PI) {
					angle -= 2 * (float)Math.PI;
				}
			}
			return angle;
		}
		public static float NormalizeAngle360(float angle) {
			// Same loop as NormalizeAngle2PI but in degrees, with result range [0, 360]; for
			// example, −30 becomes 330 and 725 becomes 5.
			while (angle < 0 || angle > 360) {
				if (angle < 0) {
					angle += 360;
				}
				if (angle > 360) {
					angle -= 360;
				}
			}
			return angle;
		}
		public static PointF iLen(PointF point, float i, float X, bool bRightUp) {
			// The rise is X·i, and its sign flips when bRightUp is false: from (0,0) with i = 0.5
			// and X = 10, the result is (10,5) or (10,−5).
			int a = bRightUp ? 1 : -1;
			return new PointF(point.X + X, point.Y + X * i * a);
		}
		public static PointF iLen(PointF point, float i, float X) {
			return new PointF(point.X + X, point.Y + X * i);
		}
		public static PointF DoubleSlopePoint(float il, float ir, float bPeak, float x) {
			PointF point = new PointF();
			// A roof-like profile: it rises with slope il up to the peak at x = bPeak, then falls
			// with slope ir. With il = 0.1, ir = 0.2, bPeak = 10 and x = 15, Y = 1 − 1 = 0.
			if (x <= bPeak) {
				point.X = x;
				point.Y = x * il;
			}
			else {
				point.X = x;
				point.Y = bPeak * il - (x - bPeak) * ir;
			}
			return point;
		}
		public static void AlignToDotsOnHoriLine(PointF pt1, PointF pt2, SteelAlign align, out PointF[] points) {
			if (align.PositionCount == 0) {
				points = new PointF[0];
				return;
			}
			// Coefficients of the line through pt1 and pt2; each offset is used as X, and Y is
			// solved as −(a·X + c)/b. For pt1 (0,0), pt2 (10,5) and offset 4: a = −5, b = 10, c =
			// 0, so Y = 2.
			float a = (pt1.Y - pt2.Y);
			float b = (pt2.X - pt1.X);
			float c = (pt1.X * pt2.Y - pt2.X * pt1.Y);
			// b is zero only when the two points share X, and a vertical line has no single Y for
			// a given X.
			if (Math.Abs(b) < float.Epsilon) {
				throw new Exception("Error in DrawHoriDotsOnLine!");
			}
			float[] positions = align.Position;
			points = new PointF[positions.Length];
			for (int i = 0; i < positions.Length; i++) {
				points[i].X = positions[i];
				points[i].Y = -(a * positions[i] + c) / b;
			}
		}
		public static void AlignToDotsOnVertLine(PointF pt1, PointF pt2, SteelAlign align, out PointF[] points) {
			if (align == null || align.PositionCount == 0) {
				points = new PointF[0];
				return;
			}
			// Here each offset is a Y, and X is solved as −(b·Y + c)/a; a is zero for a horizontal
			// line, which has no single X for a given Y.
			float a = (pt1.Y - pt2.Y);
			float b = (pt2.X - pt1.X);
			float c = (pt1.X * pt2.Y - pt2.X * pt1.Y);
			if (Math.Abs(a) < float.Epsilon) {
				throw new Exception("Error in DrawVertDotsOnLine!");
			}
			float[] positions = align.Position;
			points = new PointF[positions.Length];
			for (int i = 0; i < positions.Length; i++) {
				points[i].Y = positions[i];
				points[i].X = -(b * positions[i] + c) / a;
			}
		}
		/// <summary>
		/// 双折线上下均匀分布镫筋
		/// </summary>
		public static void AlignToDotsOnDoubleHoriLine(PointF pt1, PointF pt2, PointF pt3, SteelAlign align, out PointF[] points) {
			// The three points must be ordered by X. Offsets left of pt2.X use segment pt1–pt2,
			// and offsets at or beyond pt2.X use pt2–pt3. Unlike the vertical variant, align is
			// not checked for null here.
			if (pt2.X < pt1.X || pt3.X < pt2.X) {
				throw new Exception("Error in GetHoriDotsOnDoubleLine");
			}
			float a = (pt1.Y - pt2.Y);
			float b = (pt2.X - pt1.X);
			float c = (pt1.X * pt2.Y - pt2.X * pt1.Y);
			if (Math.Abs(b) < float.Epsilon) {
				throw new Exception("Error in DrawHoriDotsOnLine!");
			}
			float a1 = (pt2.Y - pt3.Y);
			float b1 = (pt3.X - pt2.X);
			float c1 = (pt2.X * pt3.Y - pt3.X * pt2.Y);
			if (Math.Abs(b1) < float.Epsilon) {
				throw new Exception("Error in DrawHoriDotsOnLine!");
			}
			// Offsets outside [pt1.X, pt3.X] still get a Y, taken from an extension of the nearer
			// segment.
			float[] positions = align.Position;
			points = new PointF[positions.Length];
			for (int i = 0; i < positions.Length; i++) {
				points[i].X = positions[i];
				points[i].Y = (positions[i] < pt2.X) ? (-(a * positions[i] + c) / b) : (-(a1 * positions[i] + c1) / b1);
			}
		}
		/// <summary>
		/// 折线上布置镫筋
		/// </summary>
		/// <param name="line">折线坐标组</param>
		public static void AlignToDotsOnVertiPolyLine(PointF[] line, SteelAlign align, out PointF[] points) {
			PointF[] points_reference;
			// On the reference line (0,0)–(0,100), a = −100 and b = c = 0, so every point comes
			// out as (0, offset); the X is then replaced segment by segment below.
			AlignToDotsOnVertLine(new PointF(0, 0), new PointF(0, 100), align, out points_reference);
			List<PointF> pot = new List<PointF>();
			List<PointF> referencePonits = new List<PointF>();
			for (int i = 1; i < line.Length; i++) {
				for (int j = 0; j < points_reference.Length; j++) {
					// A segment takes points with Y in (line[i].Y, line[i-1].Y], and the first
					// segment also takes points above the first vertex, so the polyline must run
					// with Y decreasing; points on a shared vertex go only to the earlier segment.
					if ((i == 1 || points_reference[j].Y <= line[i - 1].Y) && points_reference[j].Y > line[i].Y) {
						referencePonits.Add(points_reference[j]);
					}
				}
				PointF[] ponitsArr = referencePonits.ToArray();
				// HoriMovePointsToLine throws when a segment's two ends share Y, even if no points
				// fall in it, so every segment must change in Y.
				HoriMovePointsToLine(ref ponitsArr, line[i - 1], line[i]);
				pot.AddRange(ponitsArr);
				referencePonits.Clear();
			}
			// Points at or below the last vertex are projected onto an extension of the final segment.
			// The polyline needs at least two points, or line.Length - 2 is out of range.
			for (int j = 0; j < points_reference.Length; j++) {
				if (points_reference[j].Y <= line[line.Length - 1].Y) {
					referencePonits.Add(points_reference[j]);
				}
			}
			PointF[] Arr = referencePonits.ToArray();
			HoriMovePointsToLine(ref Arr, line[line.Length - 2], line[line.Length - 1]);
			pot.AddRange(Arr);
			points = pot.ToArray();
		}
		/// <summary>
		/// 按斜率将点移到折线上，带钢筋edit its parameter so will not return an result
		/// </summary>
		public static void HoriMovePointsToLine(ref PointF[] points, PointF pt1, PointF pt2) {
			// Each point keeps its Y and gets the X where the line reaches that Y. For pt1 (0,0),
			// pt2 (10,10) and Y = 3, X = −(10·3)/−10 = 3. The array elements are rewritten in
			// place, so the caller sees the change.
			float a = (pt1.Y - pt2.Y);
			float b = (pt2.X - pt1.X);
			float c = (pt1.X * pt2.Y - pt2.X * pt1.Y);
			if (Math.Abs(a) < float.Epsilon) {
				throw new Exception("Error in DrawVertDotsOnLine!");
			}
			for (int i = 0; i < points.Length; i++) {
				points[i].X = -(b * points[i].Y + c) / a;
			}
		}
		public static void VeriMovePointsToLine(ref PointF[] points, PointF pt1, PointF pt2) {
			float a = (pt1.Y - pt2.Y);
			float b = (pt2.X - pt1.X);
			float c = (pt1.X * pt2.Y - pt2.X * pt1.Y);
			// The mirror of HoriMovePointsToLine: X is kept and Y is solved, so a vertical line (b
			// = 0) is rejected.
			if (Math.Abs(b) < float.Epsilon) {
				throw new Exception("Error in DrawHoriDotsOnLine!");
			}
			for (int i = 0; i < points.Length; i++) {
				points[i].Y = -(a * points[i].X + c) / b;
			}
		}
		public static PointF SetPoint(float x, float y) {
			return new PointF(x, y);
		}
		public static float[] GetPointsX(PointF[] points) {
			// Returns the n−1 X steps between neighbouring points; for example, X values 0, 3, 7
			// give {3, 4}. An empty array asks for a negative length and throws.
			float[] values = new float[points.Length - 1];
			for (int i = 1; i < points.Length; i++) {
				values[i - 1] = points[i].X - points[i - 1].X;
			}
			return values;
		}
		public static PointF MiddlePoint(PointF pt1, PointF pt2) {
			return new PointF((pt1.X + pt2.X) * 0.5f, (pt1.Y + pt2.Y) * 0.5f);
		}
		public static PointF[] MiddlePoints(PointF[] points) {
			// n points give n−1 midpoints, one per consecutive pair.
			PointF[] middlePoints = new PointF[points.Length - 1];
			for (int i = 0; i < points.Length - 1; i++) {
				middlePoints[i] = MiddlePoint(points[i], points[i + 1]);
			}
			return middlePoints;
		}
		public static PointF[] MiddleLinePoints(PointF[] points1, PointF[] points2) {
			// Pairs the two arrays by index; points2 must be at least as long as points1.
			PointF[] middlePoints = new PointF[points1.Length];
			for (int i = 0; i < points1.Length; i++) {
				middlePoints[i] = MiddlePoint(points1[i], points2[i]);
			}
			return middlePoints;
		}
		/// <summary>
		/// 把相同边长间隔放在一起
		/// </summary>
		/// <param name="points">总点位</param>
		/// <param name="samePoints">去除相同边长的点位</param>
		/// <param name="sameText">相同边长的点位组成 2×800这样件的字符串集合</param>
		public static void SpliteDistance(PointF[] points, out PointF[] samePoints, out string[] sameText) {
			List<int> SameAmount = new List<int>();
			List<float> sameValue = new List<float>();

			// Equal consecutive gaps are merged into runs; zero-length gaps (duplicate points) are
			// skipped and stepped over in the index below.
			for (int i = 1; i < points.Length; i++) {
				// Two gaps count as equal only when they differ by less than float.Epsilon, which
				// for ordinary lengths means exactly equal.
				if (Math2.distance(points[i], points[i - 1]) < float.Epsilon) {
					continue;
				}
				if (sameValue.Count != 0 && Math.Abs(Math2.distance(points[i], points[i - 1]) - sameValue[sameValue.Count - 1]) < float.Epsilon) {
					SameAmount[SameAmount.Count - 1] += 1;
				}
				else {
					SameAmount.Add(1);
					sameValue.Add(Math2.distance(points[i], points[i - 1]));
				}
			}

			List<PointF> pts = new List<PointF>();
			List<string> strs = new List<string>();

			// The first point always starts samePoints, so an empty input array throws here. For
			// points at X = 0, 800, 1600, 2000 on one line, the runs are [2, 1] with lengths [800,
			// 400], giving points 0, 1600, 2000 and texts "2×800" and "400".
			int amount = 0;
			pts.Add(points[amount]);
			
			for(int i = 0; i < SameAmount.Count; ++i) {
				for (int k = 0; k < SameAmount[i]; ++k) {
					do { amount++; } while (Math2.distance(points[amount], points[amount - 1]) < float.Epsilon);
				}
				// amount advances one non-zero gap at a time, stepping over skipped duplicate
				// points.
				pts.Add(points[amount]);
				// A run of one gap is written as just its length, without a count.
				string str1 = (SameAmount[i] > 1) ? (SameAmount[i].ToString() + "×") : "";
				float f1 = sameValue[i];
				strs.Add(str1 + f1.ToString());
			}

			samePoints = pts.ToArray();
			sameText= strs.ToArray();
		}
		/// <summary>
		/// the center is 0 , 0
		/// </summary>
		public static PointF[] CirclePoints(float r, int n) {
			PointF[] points = new PointF[n];
			// The step is 2π/n, and Math2.Cos and Math2.Sin take i·step; n = 0 gives an empty
			// array, since the loop never runs.
			float angle = 2 * (float)Math.PI / n;
			for (int i = 0; i < n; i++) {
				points[i] = new PointF(r * Math2.Cos(i * angle), r * Math2.Sin(i * angle));
			}
			return points;
		}
		/// <summary>
		/// center 0, 0
		/// </summary>
		public static PointF[] CirclePoints(float r, int n, float angle1, float angle2) {
			PointF[] points = new PointF[n];
			// The range is split into n equal steps starting at angle1, so angle2 itself is never
			// produced.
			float angle = (angle2 - angle1) / n;
			for (int i = 0; i < n; i++) {
				points[i] = new PointF(r * Math2.Cos(angle1 + i * angle), r * Math2.Sin(angle1 + i * angle));
			}
			return points;
		}
		public static void MovePoints(ref PointF[] pts, float x, float y) {
			for (int i = 0; i < pts.Length; ++i) {
				pts[i].X += x;
				pts[i].Y += y;
			}
		}
		public static void MovePoints(PointF[] p1, out PointF[] p2, float x, float y) {
			// Clone copies the value-type elements, so p1 is left untouched and only p2 is
			// shifted.
			p2 = (PointF[])p1.Clone();
			for (int i = 0; i < p2.Length; ++i) {
				p2[i].X += x;
				p2[i].Y += y;
			}
		}
		public static void RotatePoint(double x, double y, double angle, ref PointF point) {
			// The point is shifted so (x, y) becomes the origin, rotated by angle in radians with
			// the standard rotation matrix, then shifted back. Rotating (1,0) about (0,0) by π/2
			// gives about (0,1).
			double x1 = point.X - x;
			double y1 = point.Y - y;

			double cos = Math.Cos(angle);
			double sin = Math.Sin(angle);

			double m = x1 * cos - y1 * sin;
			double n = x1 * sin + y1 * cos;

			point.X = Convert.ToSingle(x + m);
			point.Y = Convert.ToSingle(y + n);
		}
		/// <summary>
		/// 求已知点到直线一定距离的坐标范围
		/// </summary>
		/// <param name="start">坐标起点</param>
		/// <param name="end">坐标终点</param>
		/// <param name="distance">直线距离</param>
		public static PointF PointOnLine(PointF start, PointF end, double distance) {
			// The direction start→end is scaled to unit length and then to distance, so a negative
			// distance goes back past start. From (0,0) toward (3,4) with distance 10, the result
			// is (6,8). Equal start and end make the division by zero.
			PointF vect = new PointF(end.X - start.X, end.Y - start.Y);
			double d1 = Math2.Sqrt(vect.X * vect.X + vect.Y * vect.Y);
			vect.X = Convert.ToSingle(vect.X / d1 * distance);
			vect.Y = Convert.ToSingle(vect.Y / d1 * distance);
			return new PointF(vect.X + start.X, vect.Y + start.Y);
		}
		/// <summary>
		/// 求一个点在直线的哪一侧
		/// </summary>
		public static int PointOfLine(PointF start, PointF end, PointF pt) {
			if (end.Y - start.Y == 0 && end.X - start.X == 0) {
				throw new System.Exception("two points same");
			}
			float a, b, c;
			// The points are passed as (end, start), so the sign is reversed from
			// LineEquation(start, end, pt). For start (0,0), end (1,0) and pt (0,1), f = −1 and
			// the result is −1; Locate.LEFT keeps exactly that side.
			CalLineABC(end, start, out a, out b, out c);
			double f = a * pt.X + b * pt.Y + c;
			// Values within float.Epsilon of zero are treated as on the line, which in practice
			// means exactly zero.
			if (f < -float.Epsilon) {
				return -1;
			}
			if (f > float.Epsilon) {
				return 1;
			}
			return 0;
		}
		/// <summary>
		/// 去掉点集合线段这边的点
		/// </summary>
		public static PointF[] TrimPoint(PointF[] points, PointF pt1, PointF pt2, Locate enlocate) {
			List<PointF> pts = new List<PointF>();
			int locate = 0;
			for (int n = 0; n < points.Length; ++n) {
				// Each point is tested against the infinite line through pt1 and pt2, not the
				// segment, and kept when its side matches enlocate.
				locate = PointOfLine(pt1, pt2, points[n]);
				if (enlocate == Locate.LEFT && locate < 0) {
					pts.Add(points[n]);
				}
				if (enlocate == Locate.LEFT_ON && locate <= 0) {
					pts.Add(points[n]);
				}
				if (enlocate == Locate.RIGHT && locate > 0) {
					pts.Add(points[n]);
				}
				if (enlocate == Locate.RIGHT_ON && locate >= 0) {
					pts.Add(points[n]);
				}
				if (enlocate == Locate.ONLINE && locate == 0) {
					pts.Add(points[n]);
				}
			}
			return pts.ToArray();
		}
		/// <summary>
		/// 按折线各段依次筛选一组点
		/// </summary>
		/// <param name="points">点I</param>
		/// <param name="line">折线坐标</param>
		/// <param name="enlocate">去哪边的点</param>
		public static PointF[] TrimPoint(PointF[] points, PointF[] line, Locate enlocate) {
			// Each segment filters what the previous segment left, so a point survives only if it
			// is on the chosen side of every segment's line. A line of fewer than two points
			// returns an unchanged copy.
			PointF[] drawPoints = (PointF[])points.Clone();
			for (int i = 0; i < line.Length - 1; ++i) {
				drawPoints = TrimPoint(drawPoints, line[i], line[i + 1], enlocate);
			}
			return drawPoints;
		}
		public static void CalLineABC(PointF p1, PointF p2, out float a, out float b, out float c) {
			// Substituting p1 or p2 into a·x + b·y + c gives zero. (a, b) is the direction p1→p2
			// turned a quarter turn, which the perpendicular and side tests rely on.
			a = p1.Y - p2.Y;
			b = p2.X - p1.X;
			if (a == 0 && b == 0) {
				throw new Exception("two points same");
			}
			c = p1.X * p2.Y - p2.X * p1.Y;
		}
		public static void XLineLine(float a1, float b1, float c1,
									 float a2, float b2, float c2,
									 out PointF point) {
			float f = 0;
			// f is the determinant of the two coefficient pairs. By Cramer's rule, x = (b1·c2 −
			// b2·c1)/f and y = (a2·c1 − a1·c2)/f. For x = 1 (1, 0, −1) and y = 2 (0, 1, −2), f = 1
			// and the result is (1,2).
			if (Math.Abs(f = a1 * b2 - a2 * b1) < float.Epsilon) {
				throw new Exception("parallel or is a line");
			}
			point = new PointF((b1 * c2 - b2 * c1) / f,
						   (a2 * c1 - a1 * c2) / f);
		}
		public static void XLineLine(PointF p1, PointF p2, PointF p3, PointF p4,
									 out PointF x) {
			float a1, b1, c1;
			// The lines through p1–p2 and p3–p4 are treated as infinite, so the crossing may lie
			// outside both pairs of points.
			CalLineABC(p1, p2, out a1, out b1, out c1);
			float a2, b2, c2;
			CalLineABC(p3, p4, out a2, out b2, out c2);
			XLineLine(a1, b1, c1, a2, b2, c2, out x);
		}
		public static PointF XLineLine(PointF p1, PointF p2, PointF p3, PointF p4) {
			PointF x;
			float a1, b1, c1;
			CalLineABC(p1, p2, out a1, out b1, out c1);
			float a2, b2, c2;
			CalLineABC(p3, p4, out a2, out b2, out c2);
			XLineLine(a1, b1, c1, a2, b2, c2, out x);
			return x;
		}
		public static RectangleF NormalizeRect(RectangleF rect) {
			RectangleF newRect = new RectangleF(rect.Location, rect.Size);
			// A negative width or height is folded so X and Y become the smaller corner; for
			// example, X = 10 with Width = −4 becomes X = 6 with Width = 4.
			if (newRect.Width < 0) {
				newRect.X += newRect.Width;
				newRect.Width = -newRect.Width;
			}
			if (newRect.Height < 0) {
				newRect.Y += newRect.Height;
				newRect.Height = -newRect.Height;
			}
			return newRect;

		}
		public static List<PointF> XLinesegLineseg(
								PointF start1, PointF end1,
								PointF start2, PointF end2) {
			List<PointF> points = new List<PointF>();
			// The list holds no points or exactly one; degenerate segments give an empty list.
			if (end1 == start1 || end2 == start2) return points;

			RectangleF rect1 = new RectangleF(start1.X, start1.Y, end1.X - start1.X, end1.Y - start1.Y);
			rect1 = NormalizeRect(rect1);
			RectangleF rect2 = new RectangleF(start2.X, start2.Y, end2.X - start2.X, end2.Y - start2.Y);
			rect2 = NormalizeRect(rect2);

			// A quick reject: segments whose bounding boxes don't overlap can't meet. Boxes that
			// only touch still pass.
			if (rect1.Left > rect2.Right || rect1.Right < rect2.Left ||
				rect1.Top > rect2.Bottom || rect1.Bottom < rect2.Top) {
				return points;
			}
			float x11 = start1.X;   // line1 (x11,y11)--(x12,y12)
			float y11 = start1.Y;
			float x21 = start2.X;   // line2 (x21,y21)--(x22,y22)
			float y21 = start2.Y;
			float vx1 = end1.X - x11;
			float vy1 = end1.Y - y11;
			float vx2 = end2.X - x21;
			float vy2 = end2.Y - y21;
			float m = vx1 * vy2 - vx2 * vy1;
			// m is the cross product of the two directions; it is zero for parallel lines, and
			// that includes collinear overlapping segments, which return no point.
			if (m == 0) return points;
			// A shared endpoint is returned as is, without the parametric solve.
			if (end1 == start2 || end1 == end2) {
				points.Add(end1);
				return points;
			}
			if (start1 == start2 || start1 == end2) {
				points.Add(start1);
				return points;
			}
			float dx = x11 - x21;
			float dy = y11 - y21;
			// From start1 + u·v1 = start2 + t·v2, crossing both sides with v2 gives u, and
			// crossing with v1 gives t; the segments meet only when both u and t lie in [0,1].
			float u = System.Convert.ToSingle(vx2 * dy - dx * vy2) / m;
			float t = System.Convert.ToSingle(dx * vy1 - vx1 * dy) / -m;
			if (u <= 1 && u >= 0 && t <= 1 && t >= 0) {
				points.Add(new PointF(x11 + vx1 * u, y11 + vy1 * u));
				return points;
			}
			return points;
		}
		/// <summary>
		/// 延伸某一线段
		/// </summary>
		/// <param name="startPt">起始点</param>
		/// <param name="secondPt">终点</param>
		/// <param name="extlen">延伸长度</param>
		public static PointF ExtendLine(PointF startPt, PointF secondPt, float extlen) {
			// The result lies extlen beyond secondPt along start→second; a negative extlen moves
			// back toward startPt. For (0,0), (3,4) and 5, the result is (6,8).
			float d = Math2.distance(startPt, secondPt);
			if (d == 0) return secondPt;
			PointF elongation = new PointF((secondPt.X - startPt.X) / d, (secondPt.Y - startPt.Y) / d);
			return new PointF(secondPt.X + elongation.X * extlen, secondPt.Y + elongation.Y * extlen);
		}
		/// <summary>
		/// 求一条线的垂线
		/// </summary>
		/// <param name="p1s">要求的线的起点</param>
		/// <param name="p1e">要求的线的终点</param>
		/// <param name="pton">垂线所在线上随便一点，当垂线和线重合时用</param>
		/// <param name="a">返回直线方程系数</param>
		public static void PerpendicularLine(PointF p1s, PointF p1e, PointF pton,
											out float a, out float b, out float c) {
			float a1, b1, c1;
			CalLineABC(p1s, p1e, out a1, out b1, out c1);
			// The normal of the new line is the negated direction of p1s→p1e, so the new line is
			// at a right angle to it. c puts pton on the new line: for p1s (0,0), p1e (10,0) and
			// pton (3,5), the line is −10x + 30 = 0, that is x = 3.
			a = -b1;
			b = a1;
			c = -(a * pton.X + b * pton.Y);

		}
		/// <summary>
		/// 求点到直线的垂直距离
		/// </summary>
		public static float PerpendicularLength(PointF pt, PointF start, PointF end) {
			float a, b, c;
			CalLineABC(start, end, out a, out b, out c);
			if (a * a + b * b == 0) return 0;
			// The distance is signed: for start (0,0) and end (1,0), pt (0,1) gives +1 and pt
			// (0,−1) gives −1.
			return (a * pt.X + b * pt.Y + c) / System.Convert.ToSingle(Math.Sqrt(a * a + b * b));
		}
		/// <summary>
		/// 求点在两点构成线段上的投影点
		/// </summary>
		public static PointF PerpendicularPoint(PointF pt, PointF start, PointF end) {
			if (start == end) {
				throw new System.Exception("start equal to end");
			}
			float dx = end.X - start.X;
			float dy = end.Y - start.Y;
			// A point already on the line, by an exact cross-product test, is returned unchanged.
			if ((dx * (pt.Y - start.Y)) == (dy * (pt.X - start.X))) {
				return new PointF(pt.X, pt.Y);
			}
			float L2 = dx * dx + dy * dy;
			float TT = (pt.X - start.X) * dx + (pt.Y - start.Y) * dy;//一个参数
			// T is the position of the projection along start→end, with 0 at start and 1 at end.
			// It is not clamped, so the point can fall beyond the segment. For pt (3,5) on
			// (0,0)–(10,0), T = 0.3 and the result is (3,0).
			float T = TT / L2;//一个参数
			return new PointF(start.X + T * dx, start.Y + T * dy);
		}
		/// <param name="p1">求偏移的线的起始点</param>
		/// <param name="p2">求偏移的线的终点</param>
		public static void OffsetLine(ref PointF p1, ref PointF p2, float distance) {
			float vx = p2.X - p1.X;
			float vy = p2.Y - p1.Y;
			if (vx == 0 && vy == 0) {
				throw new System.Exception("line have same points");
			}
			float L = System.Convert.ToSingle(Math.Sqrt(vx * vx + vy * vy));
			// (−vy, vx)/L is the unit normal to the left of p1→p2 in y-up axes; a positive
			// distance moves both ends that way. (0,0)–(10,0) with distance 2 becomes
			// (0,2)–(10,2).
			float dx = -vy * distance / L;
			float dy = vx * distance / L;
			p1.X += dx;
			p2.X += dx;
			p1.Y += dy;
			p2.Y += dy;
		}
		/// <summary>
		/// 求折线pt1ptpt3分别向内offset后的交点
		/// </summary>
		public static PointF XOffsetLines(PointF pt1, PointF pt2, PointF pt3, float offset1, float offset2) {
			// Uses pt1→pt2 and pt2→pt3 as the two lines, so each offset is taken to the left of
			// its own direction of travel.
			return XOffsetLines(pt1, pt2, pt2, pt3, offset1, offset2);
		}
		public static PointF XOffsetLines(PointF start1, PointF end1, PointF start2, PointF end2,
			float offset1, float offset2) {
			OffsetLine(ref start1, ref end1, offset1);
			OffsetLine(ref start2, ref end2, offset2);
			PointF xpt;
			// The offset lines are intersected as infinite lines, so parallel results throw.
			XLineLine(start1, end1, start2, end2, out xpt);
			return xpt;
		}
		public static float CircleCordLength(float r, float cordHeigth) {
			// Chord width from the sagitta h: 2·√(r² − (r − h)²). For r = 5 and h = 2, this is 2·4
			// = 8.
			return Math2.Sqrt(r * r - (r - cordHeigth) * (r - cordHeigth)) * 2;
		}
		/// <summary>
		/// 求折线倒圆角
		/// </summary>
		/// <param name="p1">终点1</param>
		/// <param name="p2">转角点</param>
		/// <param name="p3">终点2</param>
		/// <param name="r">圆角半径</param>
		/// <param name="t1">倒圆角切点1</param>
		/// <param name="t2">倒圆角切点2</param>
		/// <param name="o">倒圆角圆心</param>
		public static void CalFillet(PointF p1, PointF p2, PointF p3, float r,
			out PointF t1, out PointF t2, out PointF o) {
			// Vx: vector's x component
			// Vy: vector's y component
			float[] Vx = new float[2];  // Vx[0] p1-p2; Vx[1] p3-p2;  
			float[] Vy = new float[2];	// Vy[0] p1-p2; Vy[1] p3-p2;
			Vx[0] = p1.X - p2.X;
			Vy[0] = p1.Y - p2.Y;
			Vx[1] = p3.X - p2.X;
			Vy[1] = p3.Y - p2.Y;
			// Despite the name, this is the cross product of the two arms; it is zero when p1, p2
			// and p3 are collinear.
			float AdotB = Vx[0] * Vy[1] - Vy[0] * Vx[1];

			if (0 == AdotB) // 共线
				throw new System.Exception("parallel or is a line");

			// 向量长度
			float[] vabs = new float[2] { 0, 0 };
			vabs[0] = System.Convert.ToSingle(Math.Sqrt(Vx[0] * Vx[0] + Vy[0] * Vy[0]));
			vabs[1] = System.Convert.ToSingle(Math.Sqrt(Vx[1] * Vx[1] + Vy[1] * Vy[1]));

			float proportion = vabs[0] / vabs[1];
			PointF k1 = new PointF();
			PointF k2 = new PointF();
			k1.X = p1.X;
			k1.Y = p1.Y;
			// k2 is placed on the p2→p3 ray at the same distance from p2 as k1 = p1, so a circle
			// can touch both arms at k1 and k2.
			k2.X = p2.X + proportion * (Vx[1]);
			k2.Y = p2.Y + proportion * (Vy[1]);

			float[] lineX = new float[2];
			float[] lineY = new float[2];
			float[] lineC = new float[2];
			lineX[0] = Vx[0];
			lineY[0] = Vy[0];
			// Each line has an arm vector as its normal and passes through k1 or k2, so these are
			// the perpendiculars to the arms at the two touch points; where they cross is the
			// centre of the circle tangent at k1 and k2.
			lineC[0] = -(Vx[0] * k1.X + Vy[0] * k1.Y);
			lineX[1] = Vx[1];
			lineY[1] = Vy[1];
			lineC[1] = -(Vx[1] * k2.X + Vy[1] * k2.Y);

			PointF x;
			XLineLine(lineX[0], lineY[0], lineC[0], lineX[1], lineY[1], lineC[1], out x);
			float vxmin = (x.X - k1.X); // min 是 distance (o,(x1,y1)) 
			float vymin = (x.Y - k1.Y);
			float Vmin = System.Convert.ToSingle(Math.Sqrt(vxmin * vxmin + vymin * vymin));

			// That circle has radius Vmin. Scaling everything about p2 by r/Vmin keeps it tangent
			// to both arms with radius r. For p1 (0,10), p2 (0,0), p3 (10,0) and r = 2: x =
			// (10,10) and Vmin = 10, giving t1 (0,2), t2 (2,0) and o (2,2).
			float r0 = r / Vmin;
			t1 = new PointF();
			t2 = new PointF();
			o = new PointF();
			t1.X = p2.X + r0 * (k1.X - p2.X);
			t1.Y = p2.Y + r0 * (k1.Y - p2.Y);

			t2.X = p2.X + r0 * (k2.X - p2.X);
			t2.Y = p2.Y + r0 * (k2.Y - p2.Y);

			o.X = p2.X + r0 * (x.X - p2.X);
			o.Y = p2.Y + r0 * (x.Y - p2.Y);
		}
		/// <summary>
		/// 水平平均切割矩形
		/// </summary>
		public static void HoriSplitRectangle(RectangleF rect, int count, out RectangleF[] splited) {
			// count = 1 returns the rectangle itself and count = 0 gives an empty array; otherwise
			// the rectangle is cut into equal-width strips from left to right, so a width of 100
			// with count 4 gives strips 25 wide.
			splited = new RectangleF[count];
			if (count == 1) {
				splited[0] = rect;
				return;
			}
			float w = rect.Width / Convert.ToSingle(count);
			for (int i = 0; i < splited.Length; i++) {
				splited[i].X = rect.X + w * i;
				splited[i].Y = rect.Y;
				splited[i].Width = w;
				splited[i].Height = rect.Height;
			}
		}
		/// <summary>
		/// 垂直平均切割矩形
		/// </summary>
		public static void VertiSplitRectangle(RectangleF rect, int count, out RectangleF[] splited) {
			// The same split as HoriSplitRectangle, but into equal-height bands from the top Y
			// downward.
			splited = new RectangleF[count];
			if (count == 1) {
				splited[0] = rect;
				return;
			}
			float h = rect.Height / Convert.ToSingle(count);
			for (int i = 0; i < splited.Length; i++) {
				splited[i].X = rect.X;
				splited[i].Y = rect.Y + h * i;
				splited[i].Width = rect.Width;
				splited[i].Height = h;
			}
		}
		/// <summary>
		/// 矩形是否位于obj外面
		/// </summary>
		/// <param name="rect">待比较分析矩形</param>
		/// <param name="obj">目标矩形</param>
		/// <returns>位于外面返回true,否则返回false</returns>
		public static bool OutsideRect(RectangleF rect, RectangleF obj) {
			// Rectangles that only touch along an edge are not counted as outside.
			if (rect.X > obj.X + obj.Width || rect.X + rect.Width < obj.X ||
				rect.Y > obj.Y + obj.Height || rect.Y + rect.Height < obj.Y) {
				return true;
			}
			return false;
		}
		/// <summary>
		/// 矩形是否完全位于obj内部
		/// </summary>
		/// <param name="rect">待比较分析矩形</param>
		/// <param name="obj">目标矩形</param>
		/// <returns>如果矩形位于目标矩形内部返回true,否则返回false</returns>
		public static bool InsideRect(RectangleF rect, RectangleF obj) {
			// The result is true only when rect extends strictly past obj on all four sides, so
			// equal edges give false.
			if (rect.X < obj.X && rect.X + rect.Width > obj.X + obj.Width &&
				rect.Y < obj.Y && rect.Y + rect.Height > obj.Y + obj.Height) {
				return true;
			}
			return false;
		}
		/// <summary>
		/// 点是否在矩形内
		/// </summary>
		public static bool InsideRect(RectangleF rect, PointF point) {
			// The test is strict, so a point on the boundary is not inside.
			if (point.X > rect.X && point.X < rect.X + rect.Width &&
				point.Y > rect.Y && point.Y < rect.Y + rect.Height)
				return true;
			else
				return false;
		}
		/// <summary>
		/// 线段是否在矩形内
		/// </summary>
		public static bool InsideRect(RectangleF rect, PointF lineStart, PointF lineEnd) {
			RectangleF pRect = new RectangleF(Math.Min(lineStart.X, lineEnd.X),
						   Math.Min(lineStart.Y, lineEnd.Y),
						   Math.Abs(lineStart.X - lineEnd.X),
						   Math.Abs(lineStart.Y - lineEnd.Y)
						   );
			// A segment lies within its own bounding box, so that box lying strictly inside rect
			// is enough.
			if (pRect.Top > rect.Top && pRect.Left > rect.Left &&
				pRect.Bottom < rect.Bottom && pRect.Right < rect.Right)
				return true;
			else
				return false;
		}
		/// <summary>
		/// 矩形之间是否有交
		/// </summary>
		public static bool IntersectRects(RectangleF rect, RectangleF obj) {
			// Rectangles that are apart give false; touching edges count as a hit.
			if (rect.X > obj.X + obj.Width || rect.X + rect.Width < obj.X ||
				rect.Y > obj.Y + obj.Height || rect.Y + rect.Height < obj.Y) {
				return false;
			}
			// rect lying strictly inside obj also gives false, so only crossing or enclosing
			// counts as an intersection.
			if (rect.X > obj.X && rect.Y > obj.Y && rect.X + rect.Width < obj.X + obj.Width && rect.Y + rect.Height < obj.Y + obj.Height) {
				return false;
			}
			return true;
		}
		/// <summary>
		/// 矩形和线段之间是否有交
		/// </summary>
		public static bool IntersectRects(RectangleF rect, PointF lineStart, PointF lineEnd) {
			RectangleF pRect = new RectangleF(Math.Min(lineStart.X, lineEnd.X),
							   Math.Min(lineStart.Y, lineEnd.Y),
							   Math.Abs(lineStart.X - lineEnd.X),
							   Math.Abs(lineStart.Y - lineEnd.Y)
							   );

			// Bounding-box reject: if rect and the segment's box don't overlap, there can be no
			// crossing.
			if (rect.X > pRect.X + pRect.Width || rect.Y > pRect.Y + pRect.Height ||
				rect.X + rect.Width < pRect.X || rect.Y + rect.Height < pRect.Y)
				return false;

			if (rect.X > pRect.X && rect.Y > pRect.Y &&
				rect.X + rect.Width < pRect.X + rect.Width &&
				rect.Y + rect.Height < pRect.Y + rect.Height)
				return false;

			PointF[] pts = new PointF[4];
			double[] val = new double[4];
			pts[0].X = rect.Left; pts[0].Y = rect.Top;
			pts[1].X = rect.Left; pts[1].Y = rect.Bottom;
			pts[2].X = rect.Right; pts[2].Y = rect.Bottom;
			pts[3].X = rect.Right; pts[3].Y = rect.Top;

			// Each corner's value has the sign of its side of the infinite line through the
			// segment.
			val[0] = LineEquation(lineStart, lineEnd, pts[0]);
			val[1] = LineEquation(lineStart, lineEnd, pts[1]);
			val[2] = LineEquation(lineStart, lineEnd, pts[2]);
			val[3] = LineEquation(lineStart, lineEnd, pts[3]);

			// All four corners strictly on one side means the line misses the rectangle; a corner
			// exactly on the line counts as a hit.
			if ((val[0] > 0 && val[1] > 0 && val[2] > 0 && val[3] > 0) ||
				(val[0] < 0 && val[1] < 0 && val[2] < 0 && val[3] < 0))
				return false;
			else
				return true;
		}
		/// <summary>
		/// 直线方程：a=y1-y2,b=x2-x1,c=x1*y2-x2*y1
		/// </summary>
		public static double LineEquation(PointF pt1, PointF pt2, PointF pt) {
			// The same a·x + b·y + c as CalLineABC(pt1, pt2), evaluated in float and widened to
			// double; zero means pt is on the line.
			return ((pt1.Y - pt2.Y) * pt.X + (pt2.X - pt1.X) * pt.Y + pt1.X * pt2.Y - pt2.X * pt1.Y);
		}

		/// <summary>
		/// 组合RectangleF
		/// </summary>
		public static RectangleF MakeRectangle(PointF pt1, PointF pt2) {
			// The two points may be any opposite corners; the result always has a non-negative
			// width and height.
			RectangleF pRect = new RectangleF(Math.Min(pt1.X, pt2.X),
								   Math.Min(pt1.Y, pt2.Y),
								   Math.Abs(pt1.X - pt2.X),
								   Math.Abs(pt1.Y - pt2.Y)
								   );
			return pRect;
		}
		/// <summary>
		/// 求弧线上一个角度的坐标点
		/// </summary>
		public static PointF ArcPoint(PointF center, float radius, float angle) {
			// angle is in degrees; for example, 90 gives (center.X, center.Y + radius).
			double x = center.X + System.Math.Cos(angle * System.Math.PI / 180) * radius;
			double y = center.Y + System.Math.Sin(angle * System.Math.PI / 180) * radius;
			return new PointF(System.Convert.ToSingle(x), System.Convert.ToSingle(y));
		}
		/// <summary>
		/// 由三个点求圆的圆心和半径
		/// </summary>
		public static void CalCircleFrom3P(PointF point1, PointF point2, PointF point3,
			out PointF center,
			out float radius) {
			float m = (point1.X + point2.X) / 2;
			float n = (point1.Y + point2.Y) / 2;
			float a = (point3.X + point2.X) / 2;
			float b = (point3.Y + point2.Y) / 2;
			float x1 = point2.X - point1.X;
			float y1 = point2.Y - point1.Y;
			float x2 = point3.X - point2.X;
			float y2 = point3.Y - point2.Y;

			// Each line is a perpendicular bisector: its normal is a chord vector and it passes
			// through that chord's midpoint. For (0,0), (2,0), (2,2), these are x = 1 and y = 1,
			// so the centre is (1,1) and the radius √2. Collinear points give parallel bisectors,
			// and XLineLine throws.
			float c = -(x1 * m + y1 * n);
			float d = -(x2 * a + y2 * b);
			XLineLine(x1, y1, c, x2, y2, d, out center);

			double p = point1.X - center.X;
			double q = point1.Y - center.Y;
			radius = System.Convert.ToSingle(Math.Sqrt(p * p + q * q));
		}
		/// <summary>
		/// 由三个点求圆弧
		/// </summary>
		public static bool CalArcFrom3P(PointF point1,
						PointF point2,
						PointF point3,
						out PointF center,
						out float radius,
						out float startAngle180PN,
						out float endAngle180PN) {
			// Any failure in the circle fit, such as collinear points, is turned into false with
			// all outputs set to zero.
			try {
				CalCircleFrom3P(point1, point2, point3, out center, out radius);               //3点求圆
			}
			catch {
				center = new PointF();
				radius = 0;
				startAngle180PN = 0;
				endAngle180PN = 0;
				return false;
			}
			PointF vect1 = new PointF(point1.X - center.X, point1.Y - center.Y);//求向量
			PointF vect3 = new PointF(point3.X - center.X, point3.Y - center.Y);
			// Only the directions from the centre to the two end points are returned; point2 only
			// fixes the circle.
			startAngle180PN = Math2.Atan2(vect1.Y, vect1.X);//-180度约束角
			endAngle180PN = Math2.Atan2(vect3.Y, vect3.X);
			return true;

		}
		/// <summary>
		/// 矢量加法
		/// </summary>
		public static PointF PlusVector(PointF vect1, PointF vect2) {
			return new PointF(vect1.X + vect2.X, vect1.Y + vect2.Y);
		}
		/// <summary>
		/// 数乘矢量法
		/// </summary>
		public static PointF MultiVector(PointF vect, float mul) {
			return new PointF(vect.X * mul, vect.Y * mul);
		}
		/// <summary>
		/// 矢量旋转
		/// </summary>
		public static PointF RotateVector(PointF vect, double angle) {
			// The standard rotation by angle in radians about the origin, as in RotatePoint.
			float x2 = System.Convert.ToSingle(vect.X * Math.Cos(angle) - vect.Y * Math.Sin(angle));
			float y2 = System.Convert.ToSingle(vect.X * Math.Sin(angle) + vect.Y * Math.Cos(angle));
			return new PointF(x2, y2);
		}
		/// <summary>
		/// 矢量的单位化
		/// </summary>
		public static PointF NormalizeVector(PointF vect) {
			float fl = Math2.Sqrt(vect.X * vect.X + vect.Y * vect.Y);
			// A zero-length vector returns (0,0) instead of dividing by zero.
			if (Math.Abs(fl) < float.Epsilon) {
				return new PointF(0, 0);
			}
			return new PointF(vect.X / fl, vect.Y / fl);
		}
		/// <summary>
		/// Side choices for TrimPoint: LEFT keeps points where PointOfLine gives −1, RIGHT where it
		/// gives 1, and the _ON forms also keep points on the line.
		/// </summary>
		public enum Locate { LEFT, LEFT_ON, RIGHT, RIGHT_ON, ONLINE, }
	}
}
