/*
 * Captures one list-view column's layout (visibility, width, multiline, right-to-left and index)
 * and writes it as XML attributes. A column is built either empty, with defaults, or from a
 * ListViewColumnEx. ListColumnCollection only exposes static members.
 */
using System;
using System.ComponentModel.Design.Serialization;
using DalsaVio.VelraBex._Types;
using System.Windows.Forms;
using System.ComponentModel.Design;
using DalsaVio._Controls;
using DalsaVio._Utils;
using System.Xml;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex._Types
{
    /// <summary>
    /// Colonne de la listview
    /// </summary>
    public sealed class ListColumn : XmlGenerable
    {
        private bool _Multiline = false;

        private bool _RightToLeft = false;

        private bool _visible = true;

        public bool visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        private int _DefaultWidth = 90;

        public int DefaultWidth
        {
            get { return _DefaultWidth; }
            set { _DefaultWidth = value; }
        }

        public bool Multiline
        {
            get { return _Multiline; }
            set { _Multiline = value; }
        }

        public bool RightToLeft
        {
            get { return _RightToLeft; }
            set { _RightToLeft = value; }
        }

        /// <summary>
        /// -1 means the column was not built from a list-view column.
        /// </summary>
        private int _RelativeIndex = -1;

        public int RelativeIndex
        {
            get { return _RelativeIndex; }
            set { _RelativeIndex = value; }
        }

        public ListColumn(DalsaVio._Controls.ListViewColumnEx col)
        {
            this._visible = col.Visible;
            this._RelativeIndex = col.Index;
            this._Multiline = col.Multiline;
            this._RightToLeft = col.RightToLeft;

            // A visible column saves its current on-screen width. A hidden one saves the column's
            // DefaultWidth instead.
            if (col.Visible)
            {
                this._DefaultWidth = col.Bounds.Size.Width;
            }
            else
            {
                this._DefaultWidth = col.DefaultWidth;
            }
        }

        /// <summary>
        /// A parameterless constructor leaves the defaults: visible, width 90, index -1.
        /// </summary>
        public ListColumn()
        {
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // The attribute names match the property names, including the lowercase "visible".
            XmlUtils.WriteAttribute(this, "visible", visible, w);
            XmlUtils.WriteAttribute(this, "DefaultWidth", DefaultWidth, w);
            XmlUtils.WriteAttribute(this, "Multiline", Multiline, w);
            XmlUtils.WriteAttribute(this, "RightToLeft", RightToLeft, w);
            XmlUtils.WriteAttribute(this, "RelativeIndex", RelativeIndex, w);
        }
    }

    public sealed class ListColumnCollection
    {
        /// <summary>
        /// The private constructor prevents instances, so callers use the static members only.
        /// </summary>
        private ListColumnCollection()
        {
        }

        public static void LoadLayout(ListViewEx listview, DalsaVio._Utils.IXmlGenerable generable)
        {
        }

        public static void SaveLayout(object parent, ListViewEx listview, XmlGenerableHashtable hash)
        {
        }
    }
}
