/*
 * Holds nine static string-to-int dictionaries shared across the assembly; nothing here creates
 * them.
 */
using System.Collections.Generic;

internal class StringSwitchTables
{
    #region//字典
    /// <summary>
    /// Each of these tables is null until some code assigns it, so a lookup before that throws.
    /// </summary>
    internal static Dictionary<string, int> SwitchTable1;
    internal static Dictionary<string, int> SwitchTable2;
    internal static Dictionary<string, int> SwitchTable3;
    internal static Dictionary<string, int> SwitchTable4;
    internal static Dictionary<string, int> SwitchTable5;
    internal static Dictionary<string, int> SwitchTable6;
    internal static Dictionary<string, int> SwitchTable7;
    internal static Dictionary<string, int> SwitchTable8;
    internal static Dictionary<string, int> SwitchTable9;
    #endregion
}
