/*
 * Grid for unencrypted-path settings; UnencryptedDirectories exposes the inherited directory list
 * under its own name and category, and both constructors leave list creation and linking to the
 * base.
 */
using System.ComponentModel;

using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types.Cipher
{
    public sealed class UnencryptedDirectoryCollectionGrid : CipherDirectoryCollectionGrid
    {
        [LocalizableCategory("__cipher_unencrypted_path__", 1, 109)]
        [Browsable(false)]
        public CipherDirectoryCollection UnencryptedDirectories
        {
            get { return this._DirectoryCollection; }
            set { this._DirectoryCollection = value; }
        }
        public UnencryptedDirectoryCollectionGrid()
        {
        }
        public UnencryptedDirectoryCollectionGrid(UnencryptedDirectoryCollectionGrid from)
            : base(from)
        {
        }
    }
}
