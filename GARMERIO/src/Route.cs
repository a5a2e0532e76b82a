using System;
using CalveFen.GeoObject;

namespace GARMERIO
{
    /// <summary>
    /// 路线: 纵断面竖曲线与平面线形
    /// </summary>
    class Route
    {
        /// <summary>
        /// 竖曲线: 变坡点的桩号、高程和半径
        /// </summary>
        internal CircleCurveF roadVCurve = new CircleCurveF();

        internal PlanCurve dataPmCurve = new PlanCurve();

        /// <summary>
        /// 平面线形
        /// </summary>
        internal class PlanCurve : ICloneable
        {
            public object Clone()
            {
                return this.MemberwiseClone();
            }
        }
    }
}
