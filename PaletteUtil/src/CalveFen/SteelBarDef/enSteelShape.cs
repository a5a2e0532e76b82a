namespace CalveFen.SteelBarDef
{
	/// <summary>
	/// 钢材截面形状枚举
	/// </summary>
	public enum enSteelShape
	{ 
		/// <summary>
		///槽钢shape 
		/// </summary>
		steelShape_S = 0, 

		/// <summary>
		/// 钢板截面类型
		/// </summary>
		steelShape_P, 

		/// <summary>
		/// H型钢
		/// </summary>
		steelShape_H, 

		/// <summary>
		/// 工字钢
		/// </summary>
		steelShape_I, 

		/// <summary>
		/// 角钢
		/// </summary>
		steelShape_JL, 

		};
}
