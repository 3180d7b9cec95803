/*
 * Mutable holder for one StaticImageList.eImages value, defaulting to crown, with a copy
 * constructor. ToString returns a fixed prompt rather than the value, so any display using it
 * shows the same text for every image.
 */
using System;

namespace DalsaVio._Controls
{
    /// <summary>
    /// 存储一影像的索引
    /// </summary>
    public sealed class ImageIndex
    {
        private StaticImageList.eImages _Index = StaticImageList.eImages.crown;
        public ImageIndex() { }
        public ImageIndex(StaticImageList.eImages index)
        {
            this._Index = index;
        }
        /// <summary>
        /// copy　construct..
        /// </summary>
        /// <param name="from"></param>
        public ImageIndex(ImageIndex from)
        {
            // A null source leaves the default crown in place.
            if (from == null)
                return;
            this._Index = from._Index;

        }
        public StaticImageList.eImages Index
        {
            get
            {
                return this._Index;
            }
            set
            {
                this._Index = value;
            }
        }
        public override string ToString()
        {
            return "Pick An Image...";
        }
    }
}
