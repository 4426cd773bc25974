namespace ServiceConfig.Model
{
	/// <summary>
	/// Marks the per-platform settings objects of a project.
	/// </summary>
	public interface IPlatform
	{
	}
}
