/*
 * Holds the display names of bridge quantity items as static strings: reinforcing steel and
 * tendons, concrete grades (including underwater ones), deck paving and waterproofing, joints,
 * railings, bearings, piles and pipes. Each name starts with a three-digit code before the
 * underscore, and most of the non-concrete entries end with a unit in parentheses such as kg, m3,
 * m2 or m.
 */
namespace GARMERIO
{
    /// <summary>
    /// 存储材料名称的静态类
    /// </summary>
    static class MetrialName
    {
        /// <summary>
        /// Every code has exactly three digits, so comparing these names as plain strings orders
        /// them by code, for example "101..." before "102...".
        /// </summary>
        internal static string HRB335 = "101###_HRB335(kg)";
        internal static string R235 = "102###_R235(kg)";
        internal static string Tendon = "103###_钢束(kg)";

        /// <summary>
        /// 材料名称前加上往前排的标记
        /// </summary>
        internal static string C60 = "104###_C60";
        /// <summary>
        /// The concrete grades carry no unit suffix, unlike the steel entries above and the paving
        /// and pile entries below.
        /// </summary>
        internal static string C50 = "105###_C50";
        internal static string C40 = "106###_C40";
        internal static string C30 = "107###_C30";
        internal static string C25 = "108###_C25";
        internal static string C20 = "109##_C20";
        internal static string C15 = "110###_C15";
        internal static string C10 = "112###_C10";
        internal static string C30W = "113###_C30(水下)";
        internal static string C25W = "114###_C25(水下)";
        internal static string C20W = "115###_C20(水下)";

        internal static string PZCon = "120###_混凝土铺装(m3)";
        internal static string PZLiQing = "121###_沥青铺装(m3)";
        internal static string WaterProof = "122###_防水层(m2)";
        internal static string TendonPipe = "123###_波纹管(m)";
        internal static string ShenSuofeng = "124###_伸缩缝(m)";
        internal static string LanGanPT = "125###_普通栏杆(m)";
        internal static string LanGanFZ = "126###_防撞栏杆(m)";
        internal static string ZhiZuo = "127###_支座(个)";
        internal static string XJDangKuai = "128###_橡胶挡块(个)";
        internal static string Pile = "130###_桩基(m3)";
        internal static string PilePipe = "131###_声测管(m)";
        internal static string WaterPipe = "132###_排水管(套)";
    }
}
