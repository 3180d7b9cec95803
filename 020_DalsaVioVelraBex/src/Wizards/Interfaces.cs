namespace DalsaVio.VelraBex.Wizards
{
	using System;
	using DalsaVio._Types;
	using DalsaVio.VelraBex._Types;

	/// <summary>Delegate pour l'ajout d'un contrôle d'identification de matériel à une politique.</summary>
	/// <param name="device">Identification de matériel ajoutée.</param>
	public delegate void DeviceIdentificationAddEventHandler(DeviceIdentification device);

	/// <summary>Interface représentant un panneau type règles (applications, fichiers, réseau).</summary>
	public interface IRulePanel
	{
		/// <summary>Collection des groupes de règles utilisés.</summary>
		RuleGroupCollection Groups
		{
			// Read-only: a panel exposes its collections but never replaces them.
			get;
		}

		/// <summary>Collection des règles.</summary>
		RuleCollection Rules
		{
			get;
		}

		/// <summary>
		/// The Type of the rules that this panel holds.
		/// </summary>
		Type RType
		{
			get;
		}

		/// <summary>
		/// The indices point into Rules; setting them changes which rows are selected.
		/// </summary>
		int[] SelectedIndices
		{
			get;
			set;
		}

		eVersion FwModule
		{
			get;
			set;
		}
	}

	/// <summary>Marks the policy wizard pages PolicyManagerMainPanel loads from this assembly.</summary>
	public interface IWizardAdvanced
	{
	}

	/// <summary>Interface pour les controles enfants de la fenêtre de PolicyProperties.</summary>
	public interface IWizardParent
	{
		/// <summary>Objet politique associé à la fenêtre de PolicyProperties.</summary>
		skPolicy Policy
		{
			// Child controls share the policy that the PolicyProperties window is editing.
			get;
			set;
		}
	}
}

namespace DalsaVio.VelraBex.Plugins
{
	using System;
	using System.Xml;
	using DalsaVio._Utils;

	/// <summary>Statement that holds others (test, action, batch).</summary>
	public interface IParentStatement
	{
		eBatchType enumType
		{
			get;
		}
	}

	/// <summary>Interface d'un élément empilable.</summary>
	public interface IStackable
	{
		/// <summary>Elément dont dépend la pile.</summary>
		Statement DependsOn
		{
			// UserDefinedTest returns itself here.
			get;
		}

		/// <summary>Texte du type.</summary>
		string sType
		{
			get;
		}

		/// <summary>Message d'attention.</summary>
		string WarningMessage
		{
			get;
		}

		/// <summary>Niveau d'attention.</summary>
		eMessageSeverity WarningLevel
		{
			get;
		}

		/// <summary>Identifiant de l'élément.</summary>
		Guid Guid
		{
			// Implementers may map this onto an existing Guid, as UserDefinedTest does.
			get;
			set;
		}

		/// <summary>Eléments enfants.</summary>
		skStatementCollection Children
		{
			get;
			set;
		}

		/// <summary>Sérialisation de l'objet pour le fichier de politique.</summary>
		void ToConfXml(XmlTextWriter writer);
	}
}
