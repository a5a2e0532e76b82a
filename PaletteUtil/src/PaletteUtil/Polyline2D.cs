/*
 * Wraps a CalveFen.GeoObject.Polyline of vertices with bulge values as a drawable Object2D. Each
 * vertex's bulge belongs to the segment leading to the next vertex. Where the vertex's IsLine()
 * holds, that segment is straight; otherwise it is an arc built from its two end vertices and that
 * bulge. Draw, Explode, Intersect and IntersectWithRect walk consecutive vertex pairs, and
 * IsClosed adds a straight first-to-last segment in Draw and Explode. Vertices come either from a
 * point array or from SetCount followed by SetVertexes for each index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CalveFen.GeoObject;

namespace PaletteUtil
{    
    [Serializable]
   public class Polyline2D: Object2D
    {
       CalveFen.GeoObject.Polyline m_polyline = new CalveFen.GeoObject.Polyline();

       public List<PointF> GetVertexes()
       {
           return m_polyline.GetVertexes();
       } 

       public Polyline2D(PointF[] pts)
           : base()
       {           
           for (int i = 0; i < pts.Length; i++)
           {
               m_polyline.AddVertex(pts[i]);                  
           }
       }

       public Polyline2D(int count)
           : base()
       {
           m_polyline.SetCount(count);
       }

       public void SetCount(int count)
       {
           m_polyline.SetCount(count);
       }

       public void SetVertexes(int index, PointF point, float bulge)
       {           
           // index must be below the count set by SetCount or the constructor. The vertex entry is
           // updated in place.
           m_polyline.m_vertexes[index].m_vertex = point;
           m_polyline.m_vertexes[index].m_bulge = bulge;
       }

       public void SetVertexes(int index, float ptX, float ptY, float bulge)
      {
          m_polyline.m_vertexes[index].m_vertex = new PointF(ptX, ptY);
          m_polyline.m_vertexes[index].m_bulge = bulge;
      }

       /// <summary>
       /// Gives the copy its own Polyline, copying IsClosed and every vertex with its bulge, so
       /// Move or SetVertexes on the copy leaves this object untouched.
       /// </summary>
       public override Object2D Clone()
       {
           Polyline2D copy = (Polyline2D)base.Clone();
           copy.m_polyline = new CalveFen.GeoObject.Polyline { m_IsClosed = IsClosed };
           for (int i = 0; i < m_polyline.m_vertexes.Count; i++)
               copy.m_polyline.AddVertex(m_polyline.m_vertexes[i].m_vertex, m_polyline.m_vertexes[i].m_bulge);
           return copy;
       }

       /// <summary>
       /// Reversing flips both the vertex order and the direction of each arc. New segment i is old
       /// segment n-2-i walked backwards, so it takes that segment's bulge negated. Example: n = 3
       /// with bulges b0, b1 gives new bulges -b1 and -b0; the loops do not set the last vertex's
       /// bulge.
       /// </summary>
       public Polyline2D Reverse()
       {
           Polyline2D polyline = (Polyline2D)this.Clone();
           polyline.SetCount(m_polyline.m_vertexes.Count);
           List<PointF> vertxesList = m_polyline.GetVertexes();
           for (int i = 0; i < vertxesList.Count; i++)
           {
               polyline.m_polyline.m_vertexes[i].m_vertex = vertxesList[vertxesList.Count - 1 - i];
           }
           for (int i = 0; i < vertxesList.Count - 1; i++)
           {
               polyline.m_polyline.m_vertexes[i].m_bulge = (-1.0f) * m_polyline.m_vertexes[vertxesList.Count - 1 - i - 1].m_bulge;
           }
           return polyline;
       }

       public float TotelLength()
       {
           return m_polyline.TotelLength();
       }

      public bool IsClosed
      {
          set { this.m_polyline.m_IsClosed = value; }
          get { return this.m_polyline.m_IsClosed; }
      }

       public float GetCoordY(float X, float tol)
       {
           return this.m_polyline.GetCoordY(X, tol);
       }

       public PointF StartPoint
       {
           get { return this.m_polyline.StartPoint(); }
       }

       public PointF EndPoint
       {
           get { return this.m_polyline.EndPoint(); }
       }

       /// <summary>
       /// Takes the minimum and maximum X and Y over the vertices. Example: (0,0), (4,-2) and (1,3)
       /// give rect (0, -2, 4, 5). A polyline with no vertices throws at pts[0].
       /// </summary>
       public override RectangleF BoundingBox
       {
           get
           {
               List<PointF> pts = GetVertexes();
               PointF min = pts[0];
               PointF max = pts[0];
               for (int i = 1; i < pts.Count; i++)
               {
                   if (pts[i].X < min.X)
                       min.X = pts[i].X;
                   if (pts[i].Y < min.Y)
                       min.Y = pts[i].Y;
                   if (pts[i].X > max.X)
                       max.X = pts[i].X;
                   if (pts[i].Y > max.Y)
                       max.Y = pts[i].Y;
               }

               return new RectangleF(min.X, min.Y, max.X - min.X, max.Y - min.Y);
           }
       }

       /// <summary>
       /// Tests the straight chord between each pair of consecutive vertices and stops at the first
       /// hit. With fewer than two vertices nothing is tested and the result is false.
       /// </summary>
       public override bool IntersectWithRect(RectangleF rect)
       {
           List<PointF> points = GetVertexes();
           for (int i = 0; i < points.Count - 1; i++)
           {
               bool he = CalveFen.Geometry.IntersectRects(rect, points[i], points[i + 1]);
               if(he)
               return true;
           }

           return false;
       }

       /// <summary>
       /// Returns one point per segment, in segment order. Each is where the line through that
       /// segment's two vertices meets the infinite line of line, so points may lie outside the
       /// segment.
       /// </summary>
       public PointF[] Intersect(Line2D line)
       {
           List<PointF> pts = GetVertexes();
           List<PointF> vertex = new List<PointF>();
           for (int i = 0; i < pts.Count - 1; i++)
           {
               PointF x = CalveFen.Geometry.XLineLine(pts[i], pts[i+1], line.Point1, line.Point2);
               vertex.Add(x);               
           }
           return vertex.ToArray();

       }

       /// <summary>
       /// Vertices are transformed to window coordinates first. The arc is then computed from those
       /// window points with the bulge negated, and its bounding box and 360-degree start and sweep
       /// angles feed Graphics.DrawArc.
       /// </summary>
       public override void Draw(Graphics graph, Transform trans)
       {
           for (int i = 0; i < m_polyline.m_vertexes.Count-1; i++)
           {
               if (m_polyline.m_vertexes[i].IsLine())
               {
                   PointF p1 = trans.DatabaseToWindow(m_polyline.m_vertexes[i].m_vertex);
                   PointF p2 = trans.DatabaseToWindow(m_polyline.m_vertexes[i + 1].m_vertex);

                   graph.DrawLines(new Pen(this.Color), new PointF[] { p1, p2 });
               }
               else
               {
                   PointF p1 = trans.DatabaseToWindow(m_polyline.m_vertexes[i].m_vertex);
                   PointF p2 = trans.DatabaseToWindow(m_polyline.m_vertexes[i+1].m_vertex);                   
                   CalveFen.GeoObject.Arc arc = CalveFen.GeoObject.Arc.CalArcPointChord(p1, p2, (-1.0f) * m_polyline.m_vertexes[i].m_bulge);

                   graph.DrawArc(new Pen(this.Color), arc.GetBoundingBox(), arc.StartAngle360, arc.SweepAngle360);
               }
           }

           // The closing segment is always drawn straight, between the first and last vertex.
           if (this.IsClosed)
           {
               PointF p1 = trans.DatabaseToWindow(m_polyline.m_vertexes[0].m_vertex);
               PointF p2 = trans.DatabaseToWindow(m_polyline.m_vertexes[m_polyline.m_vertexes.Count - 1].m_vertex);
               graph.DrawLines(new Pen(this.Color), new PointF[] { p1, p2 });
           }

       }

       /// <summary>
       /// Shifts every vertex in place. Bulges stay unchanged because a translation keeps each
       /// arc's shape.
       /// </summary>
       public override void Move(float x, float y)
       {
           List<PointF> pts = GetVertexes();
           for (int i = 0; i < pts.Count; i++)
           {
               m_polyline.m_vertexes[i].m_vertex.X += x;
               m_polyline.m_vertexes[i].m_vertex.Y += y;
           }
       }
      
       /// <summary>
       /// The grip points are the vertices themselves.
       /// </summary>
       public override PointF[] HitTest()
       {
           return GetVertexes().ToArray();           
       }

       /// <summary>
       /// Splits the polyline into one Line2D or Arc2D per segment, each on this polyline's Layer,
       /// and hands Arc2D the stored bulge as is. A closed polyline also gets a straight Line2D
       /// from StartPoint to EndPoint.
       /// </summary>
       public List<Object2D> Explode()
       {
           List<Object2D> o2ds = new List<Object2D>();
           for (int i = 0; i < m_polyline.m_vertexes.Count - 1; i++)
           {
               if (m_polyline.m_vertexes[i].IsLine())
               {   
                   Line2D l2d = new Line2D(m_polyline.m_vertexes[i].m_vertex, m_polyline.m_vertexes[i + 1].m_vertex);
                   l2d.Layer = Layer;
                   o2ds.Add(l2d);
               }
               else 
               {
                   Arc2D arc = new Arc2D(m_polyline.m_vertexes[i].m_vertex, m_polyline.m_vertexes[i + 1].m_vertex, m_polyline.m_vertexes[i].m_bulge);
                   arc.Layer = Layer;
                   o2ds.Add(arc);
               }
           }

           if (this.IsClosed)
           {
               o2ds.Add(new Line2D(this.StartPoint,this.EndPoint));
           }

           return o2ds;
       }
    }
}
