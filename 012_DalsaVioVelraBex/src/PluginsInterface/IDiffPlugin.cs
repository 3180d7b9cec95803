using System.IO;

namespace DalsaVio.VelraBex.PluginsInterface
{
	/// <summary>
	/// One node of a comparison between two versions of an object.
	/// </summary>
	public interface ISkyDiffItem
	{
		byte[] Serialize();
		bool PushDiffInDataBase(string name, string action, string xType);
	}

	/// <summary>
	/// Compares two versions of an object (Core.DiffFactory).
	/// </summary>
	public interface IDiffPlugin
	{
		ISkyDiffItem LaunchDifferentialComparison(object oldVersion, object newVersion);
		byte[] GenerateDiffBuffer(object oldVersion, object newVersion);
		byte[] GenerateDiffBuffer(ISkyDiffItem diffItem);
		ISkyDiffItem CreateSkyDiffItem();
		ISkyDiffItem DeserializeDiffItem(Stream stream);
	}
}
