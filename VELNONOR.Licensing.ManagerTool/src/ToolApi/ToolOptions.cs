namespace VELNONOR.Licensing.ManagerTool.ToolApi
{
	/// <summary>
	/// Contains optional parameters to Tool.init
	/// </summary>
	public class ToolOptions
	{
		public ToolOptions ()
		{

		}
	}
}
