namespace PaletteUtil
{
	/// <summary>
	/// 交互提示结果
	/// </summary>
	public enum PromptResult
	{
		OK = 0,
		Error = 1,
	}

	/// <summary>
	/// 文字水平对齐方式
	/// </summary>
	public enum TextHoriAlign
	{
		Left = 0,
		Middle = 1,
		Right = 2,
	}

	/// <summary>
	/// 文字垂直对齐方式
	/// </summary>
	public enum TextVertiAlign
	{
		Up = 0,
		Middle = 1,
		Down = 2,
	}
}
