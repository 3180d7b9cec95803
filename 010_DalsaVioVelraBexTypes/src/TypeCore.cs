/*
 * Process-wide store for console data: rule and statement collections, policies, database
 * credentials, an ElGamal key, the current domain and licence queries. The static constructor
 * builds one instance and exposes it through Instance, although the public constructor still
 * allows others. Licence answers depend on CurrentEnv. A pool is checked against the licence
 * manager's global version and an environment against its own version by Guid; any other domain,
 * or none, is denied. The list of hardware cryptographic providers is read from the registry once
 * and then cached.
 */
using System;
using System.Collections;

using DalsaVio._Utils;
using System.Collections.Generic;
using System.Security.Cryptography;

using DalsaVio.VelraBex.Plugins;

using Microsoft.Win32;

namespace DalsaVio.VelraBex._Types
{
    public sealed class TypeCore
    {
	    private ArrayList _ClipBoardRule = new ArrayList();
        /// <summary>
        /// Null until assigned; unlike the collections around it, it has no initial value.
        /// </summary>
        private byte[] _ClipBoardGroup;
	    private PolicyCollection _Policies = new PolicyCollection();
        private skStatementCollection _AgentsCollections = new skStatementCollection();
        private skStatementCollection _Configurations = new skStatementCollection();
        private skStatementCollection _AvConfigurations = new skStatementCollection();
	    private skStatementCollection _CipherPolicies = new skStatementCollection();
        private skStatementCollection _UserDefinedTests = new skStatementCollection();
	    private skStatementCollection _UserDefinedActions = new skStatementCollection();
	    private skStatementCollection _UserDefinedBatchs = new skStatementCollection();
	    private ArrayList _LDAPStrings = new ArrayList();
        private List<string> _HardwareCSPs;


        public System.Collections.ArrayList ClipBoardRule
	    {
		    get { return _ClipBoardRule;}
		    set { _ClipBoardRule = value;}
	    }

        public byte[] ClipBoardGroup
        {
            get { return _ClipBoardGroup;}
            set { _ClipBoardGroup = value;}
        }

	    public PolicyCollection Policies
	    {
		    get { return _Policies;}
		    set { _Policies = value;}
	    }

        public skStatementCollection AgentCollections
	    {
		    get { return _AgentsCollections;}
		    set { _AgentsCollections = value;}
	    }

        public skStatementCollection Configurations
	    {
		    get { return _Configurations;}
		    set { _Configurations = value;}
	    }

        /// <summary>
        /// Get-only: the collection object stays fixed for the instance's lifetime, but its
        /// contents can still change.
        /// </summary>
        public skStatementCollection AvConfigurations
        {
            get { return _AvConfigurations; }
        }

	    public skStatementCollection CipherPolicies
	    {
		    get { return _CipherPolicies;}
		    set { _CipherPolicies = value;}
	    }

        public skStatementCollection UserDefinedTests
        {
            get { return _UserDefinedTests; }
            set { _UserDefinedTests = value; }
        }

	    public skStatementCollection UserDefinedActions
	    {
		    get { return _UserDefinedActions;}
		    set { _UserDefinedActions = value;}
	    }

	    public skStatementCollection UserDefinedBatchs
	    {
		    get { return _UserDefinedBatchs;}
		    set { _UserDefinedBatchs = value;}
	    }

	    /// <summary>
	    /// As with AvConfigurations, only the list's contents can change, not the list itself.
	    /// </summary>
	    public ArrayList LDAPStrings
    	{
		    get { return _LDAPStrings;}
	    }

	    static TypeCore _Instance;
	    public static TypeCore Instance
	    {
		    get
		    {
			    return _Instance;
		    }
	    }

	    /// <summary>
	    /// Backed by _DbCredentials, which starts null, so this reads null until a list is
	    /// assigned.
	    /// </summary>
	    public System.Collections.ArrayList DbCredentials
	    {
		    get { return _DbCredentials;}
		    set { _DbCredentials = value;}
	    }

        public System.Collections.ArrayList DbKeyCredentials
        {
            get { return _DbKeyCredentials; }
            set { _DbKeyCredentials = value; }
        }
        
        public ElGamalKey elgamalkey
	    {
		    get { return _elgamalkey;}
		    set { _elgamalkey = value;}
	    }

        /// <summary>
        /// Key of the console certificate; empty while none is loaded.
        /// </summary>
        public string ConsoleKey { get; set; }

        /// <summary>
        /// Stores nothing here; every read returns the licence manager's own shared instance.
        /// </summary>
        public LicenceManager LicManager
	    {
            get { return LicenceManager.Instance; }
	    }

	    ArrayList _DbCredentials;
        ArrayList _DbKeyCredentials;
	    ElGamalKey _elgamalkey = new ElGamalKey();
	    /// <summary>
	    /// Public delegate fields with no initial handler, so they stay null until something
	    /// assigns them.
	    /// </summary>
	    public ConnecDelegate    connecEvent;
        public ConnecDelegate connecKeyEvent;

	    /// <summary>
	    /// Runs once before the type is first used, so Instance is already set when any caller
	    /// reads it.
	    /// </summary>
	    static TypeCore()
	    {
		    _Instance = new TypeCore();
	    }

	    public TypeCore()
	    {
	    }

        private skDomain _CurrentEnv;

        public skDomain CurrentEnv
        {
            // Readable only inside this assembly but settable from anywhere; every licence method
            // below branches on it.
            internal get { return _CurrentEnv; }
            set { _CurrentEnv = value; }
        }

        public Product2 GetCurrentEnvLicence()
        { 
            // Returns null when no domain is current; otherwise returns the licence manager's
            // product for the domain's Guid.
            if (null != _CurrentEnv)
                return LicenceManager.Instance.GetProduct(_CurrentEnv.Guid);
            else return null;
        }

        /// <summary>
        /// For a pool, any flag shared by access and GlobalVersion is enough. For example, an
        /// access value that combines two levels, only one of which GlobalVersion holds, still
        /// yields true because the bitwise AND is not none. Environments are answered by the
        /// licence manager using their Guid, and a null or other domain type yields false.
        /// </summary>
        public bool isPermitLicenceAccess(eVersion access)
        {
            if (null == _CurrentEnv)
                return false;

            // If the domain is a pool...
            if (_CurrentEnv is skPool)
            {
                //... check the global license is matching the requested access levels
                if ( (access & LicManager.GlobalVersion) == eVersion.none)
                    return false;
                else
                    return true;

            }
            // Special case: ask licence object for current env
            else if (_CurrentEnv is skEnvironment)
            {
                skEnvironment env = _CurrentEnv as skEnvironment;
                return LicManager.isPermitEnv(env.Guid, access);
            }
            else
                // unexpected path
                return false;
        }

        /// <summary>
        /// Mirrors isPermitLicenceAccess but returns the granted version itself. A pool gets the
        /// global version, an environment gets its own version looked up by Guid, and a missing or
        /// other domain gets none.
        /// </summary>
        public eVersion GetPermitLicenceAccess()
        {
            if (null == _CurrentEnv)
                return eVersion.none;

            // If the domain is a pool...
            if (_CurrentEnv is skPool)
            {
                return LicManager.GlobalVersion;
            }
            // Special case: ask licence object for current env
            else if (_CurrentEnv is skEnvironment)
            {
                skEnvironment env = _CurrentEnv as skEnvironment;
                return LicManager.GetEnvVersion(env.Guid);
            }
            else
                // unexpected path
                return eVersion.none;
        }


        public List<string> HardwareCSPs
        {
            get
            {
                // The first read fills the cache, and later reads return the same list object.
                // Providers installed afterwards are not seen, and all callers share one list.
                if (null == _HardwareCSPs)
                {
                    List<string> cspList = new List<string>();

                    using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Cryptography\\Defaults\\Provider"))
                    {
                        foreach (string provider in regKey.GetSubKeyNames())
                        {
                            CspParameters cspParam = new CspParameters(1);
                            // NoPrompt keeps the provider from showing any dialog while it is
                            // queried.
                            cspParam.Flags = CspProviderFlags.NoPrompt;
                            cspParam.ProviderName = provider;
                            CspKeyContainerInfo cspInfo = new CspKeyContainerInfo(cspParam);
                           
                            // A provider that throws when asked for HardwareDevice is left out,
                            // and the scan continues with the next one.
                            try
                            {
                                if (cspInfo.HardwareDevice)
                                {                          
                                    cspList.Add(provider);
                                }
                            }
                            catch { ;}
                        }
                    }
                    _HardwareCSPs = cspList;
                }

                return _HardwareCSPs;
            }
        }
    }
}
