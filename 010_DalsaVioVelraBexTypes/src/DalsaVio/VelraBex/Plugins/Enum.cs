/*
 * Declares the enumerations the plug-ins share for log filtering, batch kinds and file extensions,
 * comparisons and conditions, and the fields of device, network, software and system records.
 * eBatchType and eStatement give several names to one value, so Enum.Parse accepts any of those
 * spellings, while ToString on an aliased value may return any of its names.
 */
using System;

namespace DalsaVio.VelraBex.Plugins
{
	public enum eLogSoftFilter
	{
		server, //From the console
		agent //From the VelraBex agent
	}

	public enum eLogAction
	{
		Filterize,
		Colorize
	}

	public enum eLogState
	{
		Enabled,
		Disabled
	}

	public enum eBatchExt
	{
		stxml,
		saxml,
		sbxml,
		scxml,
		sexml,
		avxml,
		acxml
	}

	public enum eBatchType
	{
		/// <summary>
		/// Members count from 0 (test) to 9 (UserDefined), and the aliases below reuse these
		/// numbers: BATCH and Batch are both enforc (2), and INSTALL_OR_UPDATE is remote (8).
		/// </summary>
		test,
		action,
		enforc,
		config,
		cipher,
		antivirus,
		collection,
		undef, remote, UserDefined,
		BATCH = enforc, ACTION = action, Test = test, agentConfiguration = config,
		Action = action, Batch = enforc, AntiVirus = antivirus, Cipher = cipher, Ciphers = cipher, Configuration = config, INSTALL_OR_UPDATE = remote
	}

	public enum eComparison
	{
		LIKE,
		NOT_LIKE,
		EQUALS,
		NOT_EQUALS
	}

	public enum eCondition
	{
		IF_AND,
		IF_OR
	}

	public enum eDeviceIDInfo
	{
		VendorID,
		ProductID,
		SerialID,
		VendorName,
		ProductName
	}

	public enum eDeviceInfo
	{
		Action,
		Status,
		Source,
		Dest1,
		Dest2,
		Size,
		Type,
		ClassID,
		EnrollmentState,
		OwnerName,
		UserName,
		LogMode,
		Rid
	}

	public enum eIdentificationInfo
	{
		IP,
		HostID,
		HostName,
		AD
	}

	public enum eKeyWord
	{
		ifand,
		ifor,
		ifnot
	}

	public enum eNetworkInfo
	{
		Action,
		Status,
		MetaData,
		IpDst,
		IpSrc,
		Code,
		Proto1,
		Proto2,
		UserName,
		LogMode,
		Rid
	}

	public enum eSoftwareInfo
	{
		Action,
		Status,
		Type,
		LogMode,
		Log,
		UserName,
		IP,
		HostName,
		AD
	}

	public enum eStatement
	{
		T,
		A,
		B,
		C,
		PS,
		// names the callers use
		Test = T, ACTION = A, remote = B, configuration = C, policy = PS
	}

	public enum eSystemInfo
	{
		Action,
		Status,
		Source,
		Destination,
		Option,
		UserName,
		LogMode,
		Rid,
		IP,
		HostName,
		AD
	}
}
