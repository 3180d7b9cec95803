namespace DalsaVio.VelraBex._Types
{
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    /// <summary>
    /// Treenode ad
    /// </summary>
    internal abstract class TreeNodeAD : TreeNode
    {
        #region Fields

        /// <summary>
        /// Keeps the raw, still escaped name. The displayed text is unescaped, and NodeName and
        /// DomainName return this raw form.
        /// </summary>
        private string _inhibName = string.Empty;

        #endregion Fields

        /// <summary>
        /// Construct a tree node ad at init days.
        /// </summary>
        public TreeNodeAD(string text, int img1, int img2)
            : base(text, img1, img2)
        {
            // Goes through the hiding Text setter so the raw name is stored and the label is
            // unescaped.
            this.Text = text;
        }

        /// <summary>
        /// Get path.
        /// </summary>
        public string Path
        {
            get { return this.Tag as string; }
        }

        /// <summary>
        /// Set or get text.
        /// </summary>
        public string Text
        {
            // Hides TreeNode.Text. Assigning through a TreeNode reference bypasses this setter and
            // leaves the stored raw name unchanged.
            set { _inhibName = value; base.Text = Regex.Unescape(value); }
        }

        /// <summary>
        /// Get inhib name.
        /// </summary>
        public string InhibitName
        {
            get { return this._inhibName; }
        }

        /// <summary>
        /// Get node is selectable.
        /// </summary>
        public abstract bool Selectable
        {
            get;
        }
    }
}
