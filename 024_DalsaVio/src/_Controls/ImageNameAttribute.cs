using System;

namespace DalsaVio._Controls
{
	/// <summary>
	/// Names the image resource that stands for a type in lists and trees.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum)]
	public sealed class ImageNameAttribute : Attribute
	{
		public string ImageName { get; private set; }

		public ImageNameAttribute(string imageName)
		{
			ImageName = imageName;
		}
	}

	/// <summary>
	/// Marks a property with the kind of user it is meant for (for example "internal", "admin").
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class EndUserAttribute : Attribute
	{
		public string EndUser { get; private set; }

		public EndUserAttribute(string endUser)
		{
			EndUser = endUser;
		}
	}
}
