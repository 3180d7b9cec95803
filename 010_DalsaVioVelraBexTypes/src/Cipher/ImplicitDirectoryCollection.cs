/*
 * Holds the built-in patterns, file types plus system and profile paths using |name| placeholder
 * tokens, as entries flagged implicit. Every entry added is flagged, and both constructors top the
 * list up with any pattern it lacks, so a copy of an incomplete list ends up complete.
 */
using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex._Types.Cipher
{
    public sealed class ImplicitDirectoryCollection : CipherDirectoryCollection
    {
        static string[] ImplicitDecryptedStrings =
        {
            "*.ico", "*.scf", "*.386", "*.a", "*.bat", "*.cab",
			"*.com", "*.cpl", "*.cur", "*.dat", "*.desklink", "*.dev", "*.dll",
			"*.drv", "*.exe", "*.job", "*.jod", "*.la", "*.lib", "*.lnk","*.log",
			"*.o","*.ocx", "*.p12", "*.pdb",
			"*.pfx", "*.reg", "*.sra", "*.srk", "*.srn", "*.sro", "*.srx", "*.sys",
			@"*\desktop.ini", @"*\desktop.htt", @"*\ntuser.ini", @"*\ntuser.pol", @"*\boot.ini", @"*\bootmgr",
			@"*\ntldr", @"*\bootfont.bin", @"*\bootsect.dos", @"|systemdrive|\progra~1\*",
			@"|programfiles|\*", @"|systemroot|\*", @"|systemdrive|\bootsect.bak",
			@"|systemdrive|\boot\*",
			@"|systemdrive|\recovery\*", @"|systemdrive|\programdata\*",
            @"*temporary internet files\*",
			@"*system volume information\*", @"|userprofile|\application data\microsoft\crypto\*",
			@"|userprofile|\application data\microsoft\systemcertificates\*",
			@"|userprofile|\application data\microsoft\protect\*",
			@"|userprofile|\appdata\roaming\microsoft\protect\*",
			@"|userprofile|\appdata\roaming\microsoft\crypto\*",
			@"|userprofile|\appdata\roaming\microsoft\systemcertificates\*",
			@"|systemdrive|\documents and settings\all users\*",
			@"|systemdrive|\documents and settings\default user\*",
			@"|users|\all users\*",
			@"|users|\default user\*",
			@"|userprofile|\ntuser.dat*",
			@"|users|\default\*",
			@"|systemdrive|\documents and settings\localservice\*",
			@"|systemdrive|\documents and settings\networkservice\*"
        };
		/// <summary>
		/// CipherDirectoryCollectionGrid compares a loaded list's Count with this to decide whether
		/// to rebuild it.
		/// </summary>
		static public int CountItems
		{
			get { return ImplicitDecryptedStrings.Length; }
		}
		public override void Add(object value)
		{
			CipherDirectory dir = value as CipherDirectory;
			if (dir != null)
				dir.ImplicitRule = true;
			// The base Add ignores a path already present, so repeated patterns are not
			// duplicated.
			base.Add(value);
		}
        private void AddImplicitRule()
        {
            foreach (string str in ImplicitDecryptedStrings)
            {
                CipherDirectory tmp = this.GetRule(str) as CipherDirectory;
                // A missing pattern is added with this collection as owner, so the Path setter
                // checks for duplicates here, and the null rule stays null after the
                // ApplicationRule cast; an existing entry without the flag is re-marked as
                // built-in.
                if (tmp == null)
                    this.Add(new CipherDirectory(str, this, null));
                else
                    tmp.ImplicitRule = true;
            }
        }
        public ImplicitDirectoryCollection()
            : base()
        {
            this.AddImplicitRule();
        }
        public ImplicitDirectoryCollection(ImplicitDirectoryCollection from)
            : base(from)
        {
            // The base copy constructor has already copied and flagged the source entries through
            // the overridden Add; this only adds missing patterns.
            this.AddImplicitRule();
        }
    }
}
