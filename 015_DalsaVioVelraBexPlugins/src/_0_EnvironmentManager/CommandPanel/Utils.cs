/*
 * Shared helpers that load shared or embedded bitmaps into an ImageList and return the new index.
 * Another helper labels a details container with a node's path below its environment node.
 * Embedded images are found by a resource name made from the type's namespace, "Resources", the
 * type name and the file name.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio.VelraBex._Controls;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
	/// <summary>
	/// A bunch of shared routines.
	/// </summary>
	internal static class Utils
	{
		/// <summary>
		/// Any failure while loading or adding the bitmap is rethrown as
		/// ArgumentOutOfRangeException naming the resource, and the first exception is dropped.
		/// </summary>
		internal static int AddResourceImage(ImageList imageList, string imageResourceName)
		{
            try
            {
                Bitmap cbm = _Resources.Resources.GetBitmap(imageResourceName);
                return imageList.Images.Add(cbm, Color.Transparent);
            }
            catch
            {
                throw new ArgumentOutOfRangeException(imageResourceName);
            }
		}

		internal static int AddImage(Type objectType, ImageList imageList, string imageResourceName)
		{
			// For type A.B.Foo and "x.png" the resource name is "A.B.Resources.Foo.x.png".
			using(Stream stream = objectType.Assembly.GetManifestResourceStream(objectType.Namespace + ".Resources." + objectType.Name + "." + imageResourceName))
			{
				if(stream != null)
				{
					Image cbm = Image.FromStream(stream);
					return imageList.Images.Add(cbm, Color.Transparent);
				}
			}
			// A missing resource gives 0, which is the same index as the first image in the list.
			return 0;
		}

		/// <summary>
		/// Shows the path of the node relative to its environment node in the container's label.
		/// </summary>
		/// <returns>The environment node.</returns>
		internal static TreeNodeBase DisplayEnvironmentRelativePath(TreeNodeBase currentNode, DalsaVio._Controls.GroupBox parentContainer, INodeAccessor nodeAccessor)
		{
			parentContainer.Image = DalsaVio._Resources.Shared.environment_environment;

			string envDesc = Messages.GetString("__g_desc_environmentmanager__", true);
			EnvironmentController ec = ControllerFactory.GetInstance<EnvironmentController>();

			// Get the environment node
			TreeNodeBase envNode = nodeAccessor.FindParentNode(currentNode, ec);

			string envRelativePath = currentNode.Text;
			// Starts from the parent, so currentNode must lie below the environment node, and
			// every ancestor up to it must be a TreeNodeBase.
			currentNode = (TreeNodeBase) currentNode.Parent;
			while(currentNode != envNode)
			{
				envRelativePath = currentNode.Text + " / " + envRelativePath;
				currentNode = (TreeNodeBase) currentNode.Parent;
			}

			// The environment node's text is added last, so environment "Prod", folder "Apps" and
			// node "Web" give a label of the description followed by " / Prod / Apps / Web".
			envRelativePath = currentNode.Text + " / " + envRelativePath;

			parentContainer.Label = envDesc + " / " + envRelativePath;

			// After the loop currentNode is the environment node, and that node is returned.
			return currentNode;
		}

		internal static int AddImageWithLinkOverlay(Type objectType, ImageList imageList, string imageResourceName)
		{
			// The overlay is the link image stored under the type's namespace resources.
			return Utils.AddImageWithOverlay(objectType, imageList, imageResourceName, objectType.Namespace + ".Resources.link.png");
		}

		private static int AddImageWithOverlay(Type objectType, ImageList imageList, string imageResourceName, string overlayResourceName)
		{
			Assembly assembly = objectType.Assembly;
			using(Stream normalContentStream = assembly.GetManifestResourceStream(objectType.Namespace + ".Resources." + objectType.Name + "." + imageResourceName))
			{
				Image normalContent = Image.FromStream(normalContentStream);

				// The overlay is drawn at the top-left corner, directly onto the loaded image, and
				// that image is then added to the list.
				Graphics graphic = Graphics.FromImage(normalContent);
				using(Stream overlayStream = assembly.GetManifestResourceStream(overlayResourceName))
				{
					Bitmap overlay = new Bitmap(Image.FromStream(overlayStream));
					graphic.DrawImage(overlay, new Point(0, 0));
				}

				return imageList.Images.Add(normalContent, Color.Transparent);
			}
		}
	}
}
