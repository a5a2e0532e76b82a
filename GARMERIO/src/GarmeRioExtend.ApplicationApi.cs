/*
 * Defines two three-member enums naming tendon kinds and both, left or right cases.
 */
namespace GARMERIO
{
    internal enum TendonType
    { FuBanTendon, TopTendon, DownTendon }
    internal enum TendonZL
    { BothZL, LeftZL, RightZL }
}
