/*
 * Holds one shared controller object per controller type for the command panel, so callers can
 * fetch it by type or push a directory DAO and node accessors into groups of them. The static
 * constructor fills the map on first use of the class. It then builds one shared ImageList and has
 * each registered IController add its images to it. A later registration replaces the entry for
 * its type but gets no images.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DalsaVio.Extensions.Dictionary;
using static DalsaVio.VelraBex.Core;
using DalsaVio.VelraBex.Directory;
using DalsaVio.VelraBex.DirectoryInterface;
using DalsaVio.Extensions.Enumerable;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
    public class ControllerFactory
    {
        /// <summary>
        /// Keyed by the static type argument T of RegisterInstance, not the runtime type, so an
        /// instance passed through a base-type variable is stored only under that base type.
        /// </summary>
        private static readonly Dictionary<Type, object> mapInstanceByType;

        public static ImageList ImageList { get; private set; }

        static ControllerFactory()
        {
            mapInstanceByType = new Dictionary<Type, object>();
            // Instance.CurrentEnvironment is read once, when the class is first initialized.
            RegisterInstance(new EnvironmentController { Current = Instance.CurrentEnvironment });
            RegisterInstance(new ActiveDirectoryController());
            RegisterInstance(new GPOController());
            RegisterInstance(new ScriptController());
            RegisterInstance(new SizeLimitController());
            RegisterInstance(new GPOContainerController { Panel = new EmptyVelraBexPanel() });
            RegisterInstance(new FileContainerController());
            RegisterInstance(new FileController());
            RegisterInstance(new InternalDirectoryController());
            RegisterInstance(new AgentGroupController());
            RegisterInstance(new CertificateController());
            RegisterInstance(new ApplicationIdentifierController());
            RegisterInstance(new GpoCreationController());
            RegisterInstance(new GpoImportController());
            RegisterInstance(new GpoMassImportController());

            // The ImageList has to exist before SetupImages runs, because each controller receives
            // it as the target for its images.
            ImageList = new ImageList();
            SetupImages();
        }

        public static void RegisterInstance<T>(T instance) where T : class
        {
            // Indexer assignment, so registering a second instance of the same type overwrites the
            // first instead of throwing.
            mapInstanceByType[typeof (T)] = instance;
        }

        public static T GetInstance<T>() where T : class
        {
            // The as-cast gives null both for an unregistered type and for an entry that is not a
            // T, and both end in the exception below, so this method never returns null.
            var instance = mapInstanceByType.GetValueOrDefault(typeof (T)) as T;
            if (instance == null)
            {
                throw new ArgumentOutOfRangeException(string.Format("Couldn't find implementation for type {0}", typeof (T)));
            }
            return instance;
        }

        public static void SetDirectoryDao(IDirectoryDao directoryDao)
        {
            var activeDirectoryController = GetInstance<ActiveDirectoryController>();
            if (activeDirectoryController != null)
            {
                activeDirectoryController.DirectoryDao = directoryDao;
            }
        }

        public static void SetDirectoryNodeAccessor(INodeAccessor directoryNodeAccessor)
        {
            // One accessor object is shared by all four directory-side controllers.
            new List<IController>
                {
                    GetInstance<EnvironmentController>(),
                    GetInstance<ActiveDirectoryController>(),
                    GetInstance<InternalDirectoryController>(),
                    GetInstance<AgentGroupController>()
                }
                .Where(c => c != null)
                .ForEach(c => c.NodeAccessor = directoryNodeAccessor);
        }

        public static void SetGpoNodeAccessor(INodeAccessor gpoNodeAccessor)
        {
            // The GPO accessor goes to seven controllers, each holding the same reference.
            new List<IController>
                {
                    GetInstance<GPOController>(),
                    GetInstance<ScriptController>(),
                    GetInstance<GPOContainerController>(),
                    GetInstance<FileContainerController>(),
                    GetInstance<FileController>(),
                    GetInstance<CertificateController>(),
                    GetInstance<ApplicationIdentifierController>()
                }
                .Where(c => c != null)
                .ForEach(c => c.NodeAccessor = gpoNodeAccessor);
        }

        private static void SetupImages()
        {
            // Only entries in the map at this point get images, and OfType skips any that do not
            // implement IController.
            mapInstanceByType.Values.OfType<IController>().ForEach(i => i.SetupImages(ImageList));
        }
    }
}
