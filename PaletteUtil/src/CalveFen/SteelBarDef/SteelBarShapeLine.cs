/*
 * Holds one segment of a bar drawing: its two end points, the length to report, optional minimum
 * and maximum lengths for bars of varying length, and flags marking varying length, broken line,
 * and whether the length should be printed.
 */
using System;
using System.Drawing;

namespace CalveFen.SteelBarDef
{
    [Serializable]
    public class SteelBarShapeLine
    {
        // StartPoint, EndPoint两点决定了线段
        PointF startPt;
        PointF endPt;

        // Length是两点的距离，根据实际配筋长度计算出来
        float length;

        // 最短长度、最大长度的目的在于画钢筋图时要默认长度相同的钢筋图形上下长度不等，看起来更合理
        // 如果不知道，就按MinLength、MaxLength。
        float minLength;
        float maxLength;

        // 是否是变长
        bool isVariety;
        // 是否是折线
        bool isBrokenLine;
        // 是否需要显示长度
        bool isWrithLength = true;

        public PointF StartPoint { get { return startPt; } set { startPt = value; } }
        public PointF EndPoint { get { return endPt; } set { endPt = value; } }
        public float Length { get { return length; } set { length = value; } }
        public float MinLength { get { return minLength; } set { minLength = value; } }
        public float MaxLength { get { return maxLength; } set { maxLength = value; } }
        public bool IsVariety { get { return isVariety; } set { isVariety = value; } }
        public bool IsBrokenLine { get { return isBrokenLine; } set { isBrokenLine = value; } }
        public bool IsWrithLength { get { return isWrithLength; } set { isWrithLength = value; } }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, but every field here is a value type, so the copy
        /// is fully independent of the source.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
