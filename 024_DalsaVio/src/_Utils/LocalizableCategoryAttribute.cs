/*
 * Attribute naming a property category. It keeps the raw key in Keyword and the localized text in
 * Name, resolved once through Messages.GetString when the attribute is constructed. The
 * constructors chain from name to rank to an image, given either as a string id or as an index
 * that may come from a StaticImageList.eImages value.
 */
using System;

using DalsaVio._Localization;

namespace DalsaVio._Utils
{
    public sealed class LocalizableCategoryAttribute : Attribute
    {
        private string _Name;
        private string _Keyword;
        private string _ImageId;
        /// <summary>
        /// -1 marks that no rank was given; only the ranked constructors replace it.
        /// </summary>
        private int _CategoryRank = -1;

        public string Name
        {
            get
            {
                return _Name;
            }
        }

        public string Keyword
        {
            get
            {
                return _Keyword;
            }
        }

        public int CategoryRank
        {
            get
            {
                return _CategoryRank;
            }
        }

        public string ImageId
        {
            get
            {
                return _ImageId;
            }
        }

        public LocalizableCategoryAttribute(string name)
        {
            _Keyword = name;
            // Localized at construction, so Name holds the text for whatever language is active
            // when the attribute is instantiated.
            _Name = Messages.GetString(name, true);
        }

        public LocalizableCategoryAttribute(string name, int categoryrank):this(name)
        {
            _CategoryRank = categoryrank;
        }

        public LocalizableCategoryAttribute(string name, int categoryrank, string imageId)
            : this(name, categoryrank)
        {
            _ImageId = imageId;
        }

        /// <summary>
        /// The image given as an index of StaticImageList in place of a resource name.
        /// </summary>
        public int ImageIndex { get; private set; } = -1;

        public LocalizableCategoryAttribute(string name, int categoryrank, int imageIndex)
            : this(name, categoryrank)
        {
            ImageIndex = imageIndex;
        }

        /// <summary>
        /// The enum value is cast to its integer and stored as ImageIndex, while ImageId stays
        /// null.
        /// </summary>
        public LocalizableCategoryAttribute(string name, int categoryrank, DalsaVio._Controls.StaticImageList.eImages image)
            : this(name, categoryrank, (int)image)
        {
        }
    }
}
