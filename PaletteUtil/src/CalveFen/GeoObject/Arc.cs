/*
 * Models a circular arc by its centre, radius, two end points and start and end angles, which are
 * stored in degrees and also exposed in radians. The static helpers build arcs from three points
 * or from two points and a relative bulge, solve a fillet tangent to two legs, and give chord
 * lengths and polar angles. CalArcPointChord builds a third point and hands it to CalArcFrom3P,
 * which in turn uses CalCircleFrom3P.
 */
namespace CalveFen.GeoObject
{
	using System.Drawing;
	using System;

	/// <summary>
	/// 圆弧。
	/// </summary>
	public class Arc
	{
		public PointF m_P1,m_P2;
		public PointF m_0;
		public float m_R;
		/// <summary>
		/// Angles are always held in degrees; the 2PI properties convert on each get and set.
		/// </summary>
		private float m_startAngle360, m_endAngle360;

		public float StartAngle360
		{
			get	{ return m_startAngle360;}
			set	{ m_startAngle360=value;}
		}
		public float EndAngle360
		{
			get	{ return m_endAngle360;}
			set	{ m_endAngle360=value;}
		}
		/// <summary>
		/// The result is negative when the start angle is greater than the end angle.
		/// </summary>
		public float SweepAngle360
		{
			get{return m_endAngle360-m_startAngle360;}
		}
		public float StartAngle2PI
		{
			get{return this.m_startAngle360*(float)Math.PI/180f;}
			set {this.m_startAngle360=value*180f/(float)Math.PI;}
		}
		public float EndAngle2PI
		{
			get{return this.m_endAngle360*(float)Math.PI/180f;}
			set {this.m_endAngle360 = value * 180f / (float)Math.PI; }
		}
		public float SweepAngle2PI
		{
			get{return EndAngle2PI - StartAngle2PI;}}
		/// <summary>
		/// Bounds the full circle, not just the swept part.
		/// </summary>
		public RectangleF GetBoundingBox()
		{
			PointF leftTop=new PointF(this.m_0.X-m_R,this.m_0.Y-m_R);
			return new RectangleF(leftTop,new  SizeF(2f*m_R,2f*m_R));
		}
		/// <summary>
		/// A negative Atan2 result is shifted up by a full turn, so -π/2 becomes 270.
		/// </summary>
		public static float Angle360(PointF point)
		{
			float angle=Math2.Atan2(point.Y,point.X);
			if (angle<0)
				angle+=(float)Math.PI*2f;
			return (angle*180f/(float) Math.PI);
		}
		public static float AnglePI(PointF point)
		{
			float angle=Math2.Atan2(point.Y,point.X);
			if (angle<0)
				angle+=(float)Math.PI*2f;
			return angle;
		}
		/// <summary>
		/// Inclusive, with no wrap past 360: start 350, end 10 and test 0 give false.
		/// </summary>
		public static bool InsideSweepAngle360(float startAngle, float endAngle, float testAngle)
		{
			if(testAngle>=startAngle&&testAngle<=endAngle)
				return true;
			else
				return false;
		}
		/// <summary>
		/// Always returns a new Arc, with start angle no greater than end angle; end points and
		/// angles are swapped together so they stay paired.
		/// </summary>
		public Arc GetArcVeseClockWise()
		{
			if (m_startAngle360>m_endAngle360)
			{
				Arc arc=new Arc();
				arc.m_0=this.m_0;
				arc.m_R=this.m_R;
				arc.m_P1=this.m_P2;
				arc.m_P2=this.m_P1;
				arc.m_startAngle360=this.m_endAngle360;
				arc.m_endAngle360=this.m_startAngle360;
				return arc;
			}
			else
				return (Arc) this.MemberwiseClone();
		}
		/// <summary>
		/// The angle is in degrees.
		/// </summary>
		public static PointF  ArcPoint(PointF center, float radius, float angle)
		{
			double X,Y;
			X= center.X + Math.Cos(angle * Math.PI / 180)*radius;
			Y= center.Y + Math.Sin(angle * Math.PI / 180)*radius;
			return new PointF(Convert.ToSingle(X),Convert.ToSingle(Y));
		}
		/// <summary>
		/// 计算倒角连接圆弧。
		/// </summary>
		public static void CalFillet(PointF p1, PointF p2,PointF p3,float r,out PointF t1,out PointF t2,out PointF o)
		{
			// p2 is the corner and p1 and p3 lie on the two legs; both difference vectors start at
			// p2.
			float[] dx=new float[2];
			float[] dy=new float[2];
			dx[0]=p1.X-p2.X;
			dy[0]=p1.Y-p2.Y;
			dx[1]=p3.X-p2.X;
			dy[1]=p3.Y-p2.Y;
			// A zero cross product means the legs are collinear or one has zero length, which also
			// rules out a zero divisor in k.
			float det1=dx[0]*dy[1]-dy[0]*dx[1];
			if(det1==0)
				throw(new Exception("parallel or is a line"));
			float[] pp=new float[2];

			pp[0]= Convert.ToSingle(Math.Sqrt(dx[0]*dx[0]+dy[0]*dy[0]));
			pp[1]= Convert.ToSingle(Math.Sqrt(dx[1]*dx[1]+dy[1]*dy[1]));
			
			// q2 lies on the second leg at the same distance from p2 as p1, so one circle can
			// touch both legs at q1 and q2.
			float k=pp[0]/pp[1];
			PointF q1,q2;
			q1=new System.Drawing.PointF();
			q2= new System.Drawing.PointF();
			q1.X=p1.X;
			q1.Y=p1.Y;
			q2.X=p2.X+k*dx[1];
			q2.Y=p2.Y+k*dy[1];

			float  []a= new float[2];
			float []b= new float[2];
			float []c= new float[2];

			// Each line has the leg direction as its normal and passes through its touch point, so
			// d is that circle's centre.
			a[0]=dx[0];
			b[0]=dy[0];
			c[0]=-(dx[0]*q1.X+dy[0]*q1.Y);



			a[1]=dx[1];
			b[1]=dy[1];
			c[1]=-(dx[1]*q2.X+dy[1]*q2.Y);

			PointF d;
			Geometry.XLineLine(a[0],b[0],c[0],a[1],b[1],c[1],out d);
			float dx1=d.X-q1.X;
			float dy1=d.Y-q1.Y;
			float L=Convert.ToSingle(Math.Sqrt(dx1*dx1+dy1*dy1));
			// Scaling about p2 by r/L shrinks the circle of radius L to radius r while keeping it
			// tangent to both legs.
			float ll=r/L;
			t1=new System.Drawing.PointF();
			t2=new System.Drawing.PointF();
			o=new System.Drawing.PointF();;
			t1.X=p2.X+ll*(q1.X-p2.X);
			t1.Y=p2.Y+ll*(q1.Y-p2.Y);
			t2.X=p2.X+ll*(q2.X-p2.X);
			t2.Y=p2.Y+ll*(q2.Y-p2.Y);
			o.X=p2.X+ll* (d.X-p2.X);
			o.Y=p2.Y+ll* (d.Y-p2.Y);
		}
		/// <summary>
		/// 2·sqrt(r²−(r−h)²): r=5, h=2 gives 2·sqrt(25−9)=8.
		/// </summary>
		public static float CircleCordLength(float r,float cordHeigth)
		{
			return (float)Math2.Sqrt(r*r- (r-cordHeigth)*(r-cordHeigth))*2f;
		}
		/// <summary>
		/// The centre is where the perpendicular bisectors of 1-2 and 2-3 meet; each bisector uses
		/// its segment direction as the normal.
		/// </summary>
		public static void CalCircleFrom3P(PointF point1,PointF point2,PointF point3,out PointF center,out float radius)
		{
			//(1-2)的线的中心位置。
			float pmxc=(point1.X+point2.X)/2;
			float pmyc=(point1.Y+point2.Y)/2;
			
			//(2-3)的线的中心位置。
			float pmxs=(point3.X+point2.X)/2;
			float pmys=(point3.Y+point2.Y)/2;
			
			//(1-2)线的方向
			float mc=point2.X-point1.X;
			float nc=point2.Y-point1.Y;
			
			//(2-3)线的方向
			float ms=point3.X-point2.X;
			float ns=point3.Y-point2.Y;

			//上述四个量可以解出圆心。
			//(1-2)与(2-3)两条中垂线的交点即为圆心。
			float c=-(mc*pmxc+nc*pmyc);
			
			float c1=-(ms*pmxs+ns*pmys);
			Geometry.XLineLine(mc,nc,c,ms,ns,c1,out center);

			double dx,dy;
			dx=point1.X-center.X;
			dy=point1.Y-center.Y;
			radius= Convert.ToSingle( Math.Sqrt(dx*dx+dy*dy));
		}
		public static Arc CalArcFrom3P(PointF point1, PointF point2, PointF point3)
		{
			Arc arc=new Arc();

			arc.m_P1=point1;
			arc.m_P2=point3;
			
            try
            {
                CalCircleFrom3P(point1, point2, point3, out arc.m_0, out arc.m_R);
            }
            catch
            {
                // Any exception from the circle solve yields a zero-radius arc at the origin, with
                // the end points still set.
                arc.m_0=new System.Drawing.PointF();
                arc.m_R=0f;
                arc.StartAngle360 = 0f;
                arc.EndAngle360 = 0f;
                return arc;
            }
          
			// point2 only fixes the circle; angles come from point1 and point3, so start may
			// exceed end.
			PointF dt1=new  PointF(point1.X-arc.m_0.X,point1.Y-arc.m_0.Y);
			PointF dt2=new PointF(point3.X-arc.m_0.X,point3.Y-arc.m_0.Y);
			arc.StartAngle2PI=Geometry.NormalizeAngle2PI(Math2.Atan2(dt1.Y,dt1.X));
			arc.EndAngle2PI=Geometry.NormalizeAngle2PI(Math2.Atan2(dt2.Y,dt2.X));
			return arc;
		}
		/// <summary>
		/// 计算两点 与弦高间的圆弧,区分顺逆时针,逆时针为正
		/// </summary>
		public static Arc CalArcPointChord(PointF pt1, PointF pt2, float chord)
		{
			Arc arc = new Arc();
			arc.m_P1 = pt1;
			arc.m_P2 = pt2;
			float dis = Math2.distance(pt1, pt2);
			PointF pt5 = new PointF(pt2.X - pt1.X, pt2.Y - pt1.Y);
			pt5 = Geometry.NormalizeVector(pt5);
			pt5 = Geometry.RotateVector(pt5, -Math.PI / 2);
			// The offset is chord times half the distance: (0,0), (2,0) and chord 1 put the third
			// point 1 from the middle, giving a semicircle of radius 1.
			pt5 = Geometry.MultiVector(pt5, chord * dis * 0.5f);
			PointF pt0 = Geometry.MiddlePoint(pt1, pt2);
			PointF pt3 = Geometry.PlusVector(pt0, pt5);
			arc = Arc.CalArcFrom3P(pt1, pt3, pt2);
			return arc;
		}
	}	
}
