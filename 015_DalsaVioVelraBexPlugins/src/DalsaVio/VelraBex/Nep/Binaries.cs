using System.IO;
using System.Reflection;
using System.Resources;
using System;
using System.Globalization;

namespace DalsaVio.VelraBex.Nep
{
    /// <summary>
    /// Lazily created singleton giving embedded binary resources as streams for the current
    /// culture, with a fallback culture.
    /// </summary>
    public sealed class Binaries : IDisposable
    {
        /// <summary>
        /// Binaries class management
        /// </summary>
        private Binaries()
        {
            _rm = new ResourceManager("DalsaVio.VelraBex.Nep.Binaries", Assembly.GetExecutingAssembly());
            _rm.IgnoreCase = true;
        }

        private System.Resources.ResXResourceReader _resxreader = null;
        private Stream GetFromReader(string id)
        {
            if (_resxreader == null)
                return null;
            // Resets enumeration so each lookup scans from the first entry; returns the first key
            // matching case-insensitively.
            _resxreader.GetEnumerator().Reset();
            foreach (System.Collections.DictionaryEntry de in _resxreader)
                if (id.Equals(de.Key as string, StringComparison.InvariantCultureIgnoreCase))
                    return de.Value as Stream;
            return null;
        }



        private static string _filename = System.Windows.Forms.Application.ExecutablePath + ".resx";


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing && _resxreader != null)
                _resxreader.Close();
        }

        private static CultureInfo _CultureInfo = CultureInfo.CurrentCulture;
        public static CultureInfo CultureInfo
        {
            get { return _CultureInfo; }
            set { _CultureInfo = value; }
        }
        
        /// <summary>
        /// Get ressources manager
        /// </summary>
        /// <returns>ressources manager handler</returns>
        public ResourceManager RessourceManager
        {
            get { return _rm; }
        }

        private static Binaries _MessageClass = null;
        /// <summary>
        /// Get singleton instance
        /// </summary>
        /// <returns>Message instance</returns>
        public static Binaries Instance
        {
            get
            {
                // Creation is not locked, so two threads reaching this at once could each build an
                // instance.
                if (_MessageClass == null)
                    _MessageClass = new Binaries();
                return _MessageClass;
            }
        }

        internal struct Default
        {
            public const string FallbackCulture = "en";
        }

        /// <summary>
        /// Get Stream associated to the stream id
        /// </summary>
        /// <param name="streamID">Stream to retreive</param>
        /// <returns>stream associated to the stream id</returns>
        public static Stream GetStream(string streamID)
        {
            // Null, empty or whitespace-only ids return null without a lookup.
            if ((string.IsNullOrEmpty(streamID)) || (string.IsNullOrEmpty(streamID.Trim())))
                return null;

            Stream stmr = null;

            // A null CultureInfo makes every lookup return null.
            if (CultureInfo != null)
            {
                stmr=GetStreamFromResourcesManager(streamID, CultureInfo);
                // When the chosen culture has nothing, tries the fallback culture once more.
                if(stmr==null)
                    stmr=GetStreamFromResourcesManager(streamID, new CultureInfo(Default.FallbackCulture));
            }
            return stmr;
        }
     
        /// <summary>
        /// Recupere le contenu d'un flux dans le ResourceManager de la classe Binaries
        /// </summary>
        /// <param name="MessageID">id du message</param>
        /// <param name="_CultureInfo">CultureInfo de la langue a extraire</param>
        /// <returns>message</returns>
        private static Stream GetStreamFromResourcesManager(string MessageID, CultureInfo _CultureInfo)
        {
            Stream stmr = null;
            try
            {
                // Only byte-array resources are returned; other types give null, and a missing
                // manifest is treated as not found.
                byte[] b = Instance.RessourceManager.GetObject(MessageID, _CultureInfo) as byte[];
                if(b!=null)
                    stmr = new MemoryStream(b);
            }
            catch (MissingManifestResourceException) { }
            
            return stmr;
        }

        /// <summary>
        /// Management of the RessourceManager instance, 
        /// used to retreive wording in resx files 
        /// </summary>
        private ResourceManager _rm;
    }
}
