using System.Collections.Generic;
using System.IO;

namespace DalsaVio.VelraBex.PluginsInterface
{
	/// <summary>
	/// What happened to a compared element (written by name in the diff XML).
	/// </summary>
	public enum EActionType
	{
		UnDefined,
		Add,
		Remove,
		Modify,
		Create,
		Delete,
		Move,
		ChangeProperty,
		RemoteDesktop,
		EActionType_ADD,
		EActionType_CHANGE,
	}

	/// <summary>
	/// One node of a comparison between two versions of an object.
	/// </summary>
	public interface ISkyDiffItem
	{
		string Name { get; set; }
		string TranslatedName { get; set; }
		EActionType Action { get; set; }
		string OldValue { get; set; }
		string NewValue { get; set; }
		string IconId { get; }
		string OldIcon { get; }
		string NewIcon { get; }
		bool DisplayText { get; }
		bool HasChildren { get; }
		bool IsCategory { get; }
		bool ContainsChangedValues { get; }
		void AddChildItem(ISkyDiffItem newItem);
		List<ISkyDiffItem> GetChildren();
		void ToXml(string path);
		byte[] Serialize();
		bool PushDiffInDataBase(string name, string action, string xType);
	}

	/// <summary>
	/// Compares two versions of one kind of object.
	/// </summary>
	public interface IDiffStrategy
	{
		ISkyDiffItem LaunchDifferentialComparison(object oldVersion, object newVersion);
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
