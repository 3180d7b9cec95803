using System;

namespace DalsaVio.VelraBex._Utils
{
    /// <summary>
    /// Plain holder for one whitelisting template value; it does no checking, so any mix of target,
    /// type, path and hash can be stored.
    /// </summary>
    public class WhitelistingTemplateValuePono
    {
        /// <summary>
        /// identification du filtre par module (whitelisting)
        /// </summary>
        public string Target { get; set; }

        /// <summary>
        /// Type du filtre (suivant le Target)
        /// Exemples :
        /// Target = ELEVATION
        /// Type = INJECTOR, UPDATE, INSTALL, USER, DOWNLOADER
        /// Target = FILE
        /// Type = DIRPATH, FILEPATH, BINARY
        /// Target = FILE
        /// Type = DIRPATH, FILEPATH, BINARY
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// le path (pour les types FILE)
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// le hash (pour les types BINARY)
        /// </summary>
        public string Hash { get; set; }

        /// <summary>
        /// Numeric kind of the hash in Hash; the values it takes are defined by the code that fills
        /// it.
        /// </summary>
        public int HashType { get; set; }

        /// <summary>
        /// Raw certificate bytes; may be null when the value has no certificate.
        /// </summary>
        public byte[] CertificateBytes { get; set; }
    }
}
