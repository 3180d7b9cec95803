/*
 * Grid for encrypted-path settings; EncryptedDirectories exposes the inherited directory list
 * under its own name and category, and both constructors leave list creation and linking to the
 * base.
 */
using System.ComponentModel;

using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types.Cipher
{
    public sealed class EncryptedDirectoryCollectionGrid : CipherDirectoryCollectionGrid
    {
        [LocalizableCategory("__cipher_encrypted_path__", 1, 109)]
        [Browsable(false)]
        public CipherDirectoryCollection EncryptedDirectories
        {
            get { return this._DirectoryCollection; }
            set { this._DirectoryCollection = value; }
        }
        public EncryptedDirectoryCollectionGrid()
        {
        }
        public EncryptedDirectoryCollectionGrid(EncryptedDirectoryCollectionGrid from)
            : base(from)
        {
        }
    }
}
