/*
 * Describes a reinforcing bar drawing as a list of straight segments plus one label point, and
 * builds that list either point by point or from preset horizontal layouts. AddPointFront and
 * AddPointRear grow the chain at either end by linking the new segment to the current first start
 * point or last end point, and both begin at the origin when the list is empty. The SetHori
 * methods clear the list first and rebuild it from scratch, filling in only some of each segment's
 * fields. The class is marked serializable, so its fields are part of any serialized form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace CalveFen.SteelBarDef
{
    [Serializable]
    public class SteelBarShape
    {
        // 标注点，用于标注配筋长度、直径等
        PointF labelPoint;

        // 钢筋图形由连续的多个线段组成描述
        List<SteelBarShapeLine> shapeLines = new List<SteelBarShapeLine>();

        public SteelBarShape() 
        {
        }

        /// <summary>
        /// Copies the label point and the segment references into a new list; the segment objects
        /// themselves are shared with the source, so changing a segment through one shape also
        /// changes it in the other.
        /// </summary>
        public SteelBarShape(SteelBarShape shape)
        {
            this.labelPoint = shape.labelPoint;
            this.shapeLines.AddRange(shape.shapeLines.ToArray());
        }

        public PointF LablePoint { get { return labelPoint; } set { labelPoint = value; } }
        /// <summary>
        /// Callers get the live list, so adding or removing segments through it changes this shape
        /// directly.
        /// </summary>
        public List<SteelBarShapeLine> ShapeLines { get { return shapeLines; } }

        public object Clone()
        {
            return new SteelBarShape(this);
        }
        /// <summary>
        /// Prepends a segment that ends where the current first segment starts, which keeps the
        /// chain continuous; with an empty list the segment runs from the origin to pt. Only the
        /// two points are set, so Length stays 0.
        /// </summary>
        public SteelBarShapeLine AddPointFront(PointF pt)
        {
            SteelBarShapeLine shapeLine = new SteelBarShapeLine();
            if (shapeLines.Count == 0)
            {
                shapeLine.EndPoint = pt;
                shapeLine.StartPoint = new PointF(0, 0);
            }
            else
            {                
                shapeLine.StartPoint = pt;
                shapeLine.EndPoint = shapeLines[0].StartPoint;
            }

            shapeLines.Insert(0, shapeLine);

            return shapeLine;
        }

        /// <summary>
        /// Appends a segment that starts at the current last end point; e.g. with one segment
        /// (0,0)-(100,0), AddPointRear((100,50)) adds (100,0)-(100,50). As in AddPointFront, Length
        /// is left at 0.
        /// </summary>
        public SteelBarShapeLine AddPointRear(PointF pt)
        {
            SteelBarShapeLine line = new SteelBarShapeLine();
            if (shapeLines.Count == 0)
            {
                line.StartPoint = new PointF(0, 0);
                line.EndPoint = pt;
            }
            else
            {
                line.StartPoint = shapeLines[shapeLines.Count - 1].EndPoint;
                line.EndPoint = pt;
            }            

            shapeLines.Add(line);

            return line;
        }

        // 设置水平直线钢筋形状，设置长度为length
        public void SetHoriLine(float length)
        {
            shapeLines.Clear();
            
            SteelBarShapeLine line = new SteelBarShapeLine();
            line.Length = length;
            line.StartPoint = new PointF(0, 0);
            line.EndPoint = new PointF(length, 0);
            // The label point is whatever Geometry.MiddlePoint returns for the bar's two ends.
            this.labelPoint = Geometry.MiddlePoint(line.StartPoint, line.EndPoint);

            shapeLines.Add(line);
        }

        // 设置水平变长直线钢筋形状，设置最大长度为maxL，设置最小长度为minL
        public void SetHoriLineMinMax(float minL, float maxL)
        {
            shapeLines.Clear();
            SteelBarShapeLine line = new SteelBarShapeLine();
            // The drawn length is the average of the two limits: minL 1000 and maxL 1400 give
            // Length 1200 and an end point of (1200,0).
            line.Length = (minL + maxL) * 0.5f;
            line.IsVariety = true;
            line.MinLength = minL;
            line.MaxLength = maxL;
            line.StartPoint = new PointF(0, 0);
            line.EndPoint = new PointF(line.Length, 0);
            this.labelPoint = Geometry.MiddlePoint(line.StartPoint, line.EndPoint);
            shapeLines.Add(line);
        }

        // 设置水平直线杆筋钢筋形状，设置长度为length,弯勾长度为wgLegth
        public void SetHoriLineWithWG(float length, float wgLegth)
        {
            shapeLines.Clear();
            SteelBarShapeLine line1 = new SteelBarShapeLine();
            line1.Length = length;
            line1.StartPoint = new PointF(0, 0);
            line1.EndPoint = new PointF(length, 0);
            this.labelPoint = Geometry.MiddlePoint(line1.StartPoint, line1.EndPoint);
            shapeLines.Add(line1);

            // The two hook segments rise in the positive Y direction from x 0 and x length, each
            // wgLegth long. They are separate list entries and are not chained to the bar the way
            // AddPointFront and AddPointRear chain segments.
            SteelBarShapeLine line2 = new SteelBarShapeLine();
            line2.Length = wgLegth;
            line2.StartPoint = new PointF(0, 0);
            line2.EndPoint = new PointF(0, wgLegth);
            shapeLines.Add(line2);

            SteelBarShapeLine line3 = new SteelBarShapeLine();
            line3.Length = wgLegth;
            line3.StartPoint = new PointF(length, 0);
            line3.EndPoint = new PointF(length, wgLegth);
            shapeLines.Add(line3);
        }

        // 设置水平变长直线钢筋形状，含弯勾，设置最大长度为maxL，设置最小长度为minL,弯勾长度为wgLegth
        public void SetHoriLineMinMaxWithWG(float minL, float maxL, float wgLegth)
        {
            // length holds the same average as line1.Length and is used to place the second hook
            // at the bar's far end.
            float length = (minL + maxL) * 0.5f;
            shapeLines.Clear();
            SteelBarShapeLine line1 = new SteelBarShapeLine();
            line1.Length = (minL + maxL) * 0.5f;
            line1.IsVariety = true;
            line1.MinLength = minL;
            line1.MaxLength = maxL;
            line1.StartPoint = new PointF(0, 0);
            line1.EndPoint = new PointF(line1.Length, 0);
            this.labelPoint = Geometry.MiddlePoint(line1.StartPoint, line1.EndPoint);
            shapeLines.Add(line1);

            SteelBarShapeLine line2 = new SteelBarShapeLine();
            line2.Length = wgLegth;
            line2.StartPoint = new PointF(0, 0);
            line2.EndPoint = new PointF(0, wgLegth);
            shapeLines.Add(line2);

            SteelBarShapeLine line3 = new SteelBarShapeLine();
            line3.Length = wgLegth;
            line3.StartPoint = new PointF(length, 0);
            line3.EndPoint = new PointF(length, wgLegth);
            shapeLines.Add(line3);
        }
    }
}
