using System;


namespace DalsaVio._Utils
{
    /// <summary>
    /// Describes how an enum property is shown: optional images, the control type to use and
    /// display flags.
    /// </summary>
    public sealed class EnumDisplayControlAttribute : Attribute
    {
        #region Fields

        public string[] Images { get; set; }

        public System.Type ControlType { get; set; }

        public System.Type EnumType { get; set; }

        public bool Center { get; set; }

        public bool NoEditor { get; set; }

        /// <summary>
        /// Strings are shown by default when the parameterless constructor is used.
        /// </summary>
        public bool DisplayString { get; set; } = true;

        public bool SingleClick { get; set; }

        #endregion

        #region Constructors

        public EnumDisplayControlAttribute() { }

        public EnumDisplayControlAttribute(string[] images, Type enumtype, Type controltype, bool displaystring,  bool center, bool noeditor, bool singleclick)
        {
            // Both constructors require a control type; images and the enum type may be null.
            if (controltype == null)
            {
                throw new ArgumentNullException("controltype");
            }
            this.Images = images;
            this.ControlType = controltype;
            this.EnumType = enumtype;
            this.DisplayString = displaystring;
            this.Center = center;
            this.NoEditor = noeditor;
            this.SingleClick = singleclick;
        }

        /// <summary>
        /// This constructor leaves EnumType null.
        /// </summary>
        public EnumDisplayControlAttribute(string[] images, Type controltype, bool displaystring, bool center, bool noeditor, bool singleclick)
        {
            if (controltype == null)
            {
                throw new ArgumentNullException("controltype");
            }
            this.Images = images;
            this.ControlType = controltype;
            this.DisplayString = displaystring;
            this.Center = center;
            this.NoEditor = noeditor;
            this.SingleClick = singleclick;
        }

        #endregion
    }
}
