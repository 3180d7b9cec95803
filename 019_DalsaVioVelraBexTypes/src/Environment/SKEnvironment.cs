using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.Environment.EnvironmentClient;
using DalsaVio.VelraBex.Types.GpoIndexConfiguration;
using DalsaVio.VelraBex.Types.Links;
using DalsaVio.VelraBex.Types.Monitoring.ActionOnDetection;
using System.Collections.ObjectModel;

namespace DalsaVio.VelraBex.Types.Environment
{
    /// <summary>
    /// This type represents a environment
    /// </summary>
    [ImageName("environment_environment")]
    public sealed class SKEnvironment : SKEntity, IEquatable<SKEnvironment>, IGpoLinksTarget, IServerLinksTarget
    {
        /// <summary>
        /// Environment name max length
        /// </summary>
        [Browsable(false)]
        public const Int32 MaxNameLength = 125;

        /// <summary>
        /// Masters of the environment
        /// </summary>
        [Browsable(false)]
        public DalsaVioCollectionBase Masters { get; private set; }

        /// <summary>
        /// Environment name.
        /// </summary>
        [LocalizableCategory("__g_desc_generalsettings__"), LocalizableName("__g_column_name__"), Rank(1), ReadOnly(true)]
        public override String Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        /// <summary>
        /// Environment creation date
        /// </summary>
        [LocalizableCategory("__g_desc_generalsettings__"), LocalizableName("__g_column_creation_date__"), Rank(2), ReadOnly(true)]
        public String CreateDateString
        {
            // This uses the current culture, so the text differs between machines and is for
            // display only, not for parsing or storage.
            get { return CreateDate.ToString(CultureInfo.CurrentCulture); }
        }

        /// <summary>
        /// Directory configuration if directory and configuration have policy conflict
        /// </summary>
        [LocalizableCategory("__g_desc_generalsettings__"), LocalizableName("__g_directory_priority__"), Rank(3), LocalizableEnumTypeConverter(new[] { "__g_active_over_internal_directory__", "__g_internal_over_active_directory__" }, typeof(EDirectoryPriority), typeof(GenericEnumTypeConverter))]
        public EDirectoryPriority DirectoryPriority { get; set; }

        #region ActionOnDetection
        /// <summary>
        /// The environment Action on detection settings
        /// </summary>
        [Browsable(false)]
        public SKActionOnDetection ActionOnDetectionPolicy { get; set;}

        #endregion

        /// <summary>
        /// Creates an environment with an empty master collection and default action on detection settings.
        /// </summary>
        public SKEnvironment()
        {
            // Both members are set here so callers never see a null collection or a null
            // action-on-detection policy.
            Masters = new DalsaVioCollectionBase();
            ActionOnDetectionPolicy = new SKActionOnDetection();
        }

        #region IEquatable

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(SKEnvironment other)
        {
            if (other == null)
            {
                return false;
            }

            // Identity is the Guid alone, so two environments with different names but the same
            // Guid count as equal.
            return Guid == other.Guid;
        }

        #endregion

        #region IGpoLinksTarget

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(IGpoLinksTarget other)
        {
            // Any other IGpoLinksTarget kind casts to null and therefore compares unequal.
            return Equals(other as SKEnvironment);
        }

        /// <summary>
        /// Target kind (organizational unit or directory).
        /// </summary>
        public ELinkTargetKind Kind
        {
            get
            {
                return ELinkTargetKind.Environment;
            }
        }

        /// <summary>
        /// Full path (for displaying the gpo link).
        /// </summary>
        public String FullPath
        {
            get
            {
                // An environment has no hierarchy, so its name serves as both the full path and
                // the display path.
                return Name;
            }
        }

        /// <summary>
        /// Display path (for displaying the gpo link).
        /// </summary>
        public String DisplayPath
        {
            get
            {
                return Name;
            }
        }

        /// <summary>
        /// Gets the gpo link collection.
        /// </summary>
        public Collection<SKGpoLink> GpoLinks
        {
            get
            {
                return _GpoLinkList;
            }
        }

        readonly Collection<SKGpoLink> _GpoLinkList = new Collection<SKGpoLink>();

        /// <summary>
        /// Adds the gpo link.
        /// </summary>
        /// <param name="link">Gpo link.</param>
        public void AddGpoLink(SKGpoLink link)
        {
            if (link == null)
            {
                throw new ArgumentNullException("link");
            }

            // The back-reference is set before the add, so every link in the list points to this
            // environment. Nothing checks for duplicates, so adding the same link twice stores it
            // twice.
            link.LinkTarget = this;
            _GpoLinkList.Add(link);
        }

        /// <summary>
        /// Removes the gpo link.
        /// </summary>
        /// <param name="link">Gpo link.</param>
        public void RemoveGpoLink(SKGpoLink link)
        {
            if (link == null)
            {
                throw new ArgumentNullException("link");
            }

            // The link's LinkTarget is not cleared, so a removed link still refers to this
            // environment.
            _GpoLinkList.Remove(link);
        }
        #endregion

        /// <summary>
        /// Returns a <see cref="String"/> that represents the current <see cref="SKEnvironment"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="String"/> that represents the current <see cref="SKEnvironment"/>.
        /// </returns>
        public override String ToString()
        {
            return Name;
        }
    }
}
