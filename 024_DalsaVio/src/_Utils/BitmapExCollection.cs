/*
 * Frame list stored in a Hashtable keyed by int. Add uses the current Count as the key, so frames
 * get keys 0, 1, 2 in order, and the indexer returns null for a missing key.
 */
using DalsaVio._Types;

namespace DalsaVio._Utils
{
    public sealed class BitmapExCollection
    {
        private System.Collections.Hashtable _Images = new System.Collections.Hashtable();
        public int Count
        {
            get { return _Images.Count; }
        }
        public void Add(BitmapEx bmp)
        {
            this._Images.Add(Count, bmp);
        }
        public BitmapEx this[int index]
        {
            get { return this._Images[index] as BitmapEx; }
            set { this._Images[index] = value; }
        }
    }
}
