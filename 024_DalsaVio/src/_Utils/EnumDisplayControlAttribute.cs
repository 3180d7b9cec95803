/*
 * Attribute describing how an enum value is shown: its images, the control type, the enum type and
 * display flags. Its many constructors accept images as string[] or object[] and the types in
 * different orders. They chain down to two kinds of base: the seven- and six-argument forms, which
 * require a control type, and the four-argument form, which sorts two types into enum and control
 * by IsEnum. Flags that a chain does not set keep their defaults, with DisplayString starting
 * true.
 */
using System;


namespace DalsaVio._Utils
{
    public sealed class EnumDisplayControlAttribute : Attribute
    {
        #region Fields

        public object[] Images { get; set; }

        public System.Type ControlType { get; set; }

        public System.Type EnumType { get; set; }

        public bool Center { get; set; }

        public bool NoEditor { get; set; }

        /// <summary>
        /// Starts as true, so constructors that never assign it leave text display on; the
        /// explicit-flag constructors overwrite it.
        /// </summary>
        public bool DisplayString { get; set; } = true;

        public bool SingleClick { get; set; }

        public bool FindIcon { get; set; }

        public bool RemoveNoneValue { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves EnumType and Images null, so only ControlType has a non-default value.
        /// </summary>
        public EnumDisplayControlAttribute() { ControlType = typeof(DalsaVio._Controls.EnumDisplayControl); }

        public EnumDisplayControlAttribute(object[] images, Type enumtype, Type controltype, bool displaystring,  bool center, bool noeditor, bool singleclick)
        {
            // Unlike the type-sorting constructor, these forms reject a null control type instead
            // of substituting EnumDisplayControl.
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
        /// Same as the seven-argument form but leaves EnumType null.
        /// </summary>
        public EnumDisplayControlAttribute(object[] images, Type controltype, bool displaystring, bool center, bool noeditor, bool singleclick)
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

        // The other forms callers use: images as resource names (string[]) or StaticImageList.eImages
        // values (object[]); the enum and the control types in either order, or one of them only,
        // the control defaulting to EnumDisplayControl.
        public EnumDisplayControlAttribute(string[] images, Type enumtype, Type controltype, bool displaystring, bool center, bool noeditor, bool singleclick)
            : this((object[])images, enumtype, controltype, displaystring, center, noeditor, singleclick)
        {
        }

        public EnumDisplayControlAttribute(string[] images, Type controltype, bool displaystring, bool center, bool noeditor, bool singleclick)
            : this((object[])images, controltype, displaystring, center, noeditor, singleclick)
        {
        }

        /// <summary>
        /// Runs through the type-sorting chain, so type1 and type2 may be given in either order.
        /// SingleClick is set afterwards because that chain has no parameter for it.
        /// </summary>
        public EnumDisplayControlAttribute(Type type1, Type type2, bool displaystring, bool center, bool noeditor, bool singleclick, object[] images = null)
            : this(images, type1, type2, displaystring, center, noeditor)
        {
            this.SingleClick = singleclick;
        }

        public EnumDisplayControlAttribute(params string[] images)
            : this(images, null, null)
        {
        }

        public EnumDisplayControlAttribute(params object[] images)
            : this(images, null, null)
        {
        }

        public EnumDisplayControlAttribute(Type type, params object[] images)
            : this(images, type, null)
        {
        }

        public EnumDisplayControlAttribute(Type type1, Type type2, params string[] images)
            : this(images, type1, type2)
        {
        }

        /// <summary>
        /// DisplayString is set after the chain, overriding its initial true.
        /// </summary>
        public EnumDisplayControlAttribute(Type enumtype, bool displaystring, params object[] images)
            : this(images, enumtype, null)
        {
            this.DisplayString = displaystring;
        }

        public EnumDisplayControlAttribute(string[] images, Type type1, bool findIcon = false)
            : this(images, type1, null, findIcon)
        {
        }

        public EnumDisplayControlAttribute(object[] images, Type type1, bool findIcon = false)
            : this(images, type1, null, findIcon)
        {
        }

        public EnumDisplayControlAttribute(string[] images, Type type1, Type type2, bool findIcon = false)
            : this((object[])images, type1, type2, findIcon)
        {
        }

        public EnumDisplayControlAttribute(object[] images, Type type1, Type type2, bool findIcon = false)
        {
            // Worked cases: (control, enum) and (enum, control) both give that enum and that
            // control. (null, null) gives no enum and EnumDisplayControl. Two enums keep the first
            // and fall back to EnumDisplayControl. Two non-enums keep type1 as the control and
            // drop type2.
            bool firstIsEnum = type1 != null && type1.IsEnum;
            Type enumtype = firstIsEnum ? type1 : type2;
            Type controltype = firstIsEnum ? type2 : type1;
            this.Images = images;
            // The IsEnum checks are repeated here because the swap above can still hand a non-enum
            // to enumtype or an enum to controltype.
            this.EnumType = (enumtype != null && enumtype.IsEnum) ? enumtype : null;
            this.ControlType = (controltype != null && !controltype.IsEnum) ? controltype : typeof(DalsaVio._Controls.EnumDisplayControl);
            this.FindIcon = findIcon;
        }

        public EnumDisplayControlAttribute(string[] images, Type type1, Type type2, bool displaystring, bool center, bool noeditor)
            : this((object[])images, type1, type2, displaystring, center, noeditor)
        {
        }

        /// <summary>
        /// Adds the three display flags on top of the type-sorting chain, while SingleClick and
        /// FindIcon stay false.
        /// </summary>
        public EnumDisplayControlAttribute(object[] images, Type type1, Type type2, bool displaystring, bool center, bool noeditor)
            : this(images, type1, type2)
        {
            this.DisplayString = displaystring;
            this.Center = center;
            this.NoEditor = noeditor;
        }

        #endregion
    }
}
