/*
 * Agent group row that holds a NetBIOS computer name. A value is kept only when IsNetBiosValid
 * accepts it under the current Strict setting; otherwise the row is cleared, description included.
 */
using DalsaVio;
using DalsaVio._Localization;
using DalsaVio._Utils;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.AgentGroupConfiguration
{
  public class AgentGroupNetBiosEntry : AgentGroupEntry
  {
    public AgentGroupNetBiosEntry()
    {
      Strict = false;
    }

    public override EEntryType EntryType { get { return EEntryType.NetBios; } }

    public override string DisplayEntryType { get { return Messages.GetString( "__g_netbios_host_type__", true ); } }

    public bool Strict { get; set; }

    protected override void ValidateAndSetNewValue( string value, int attributeIndex )
    {
      switch ( (EColumn)attributeIndex )
      {
        case EColumn.Value:
          if ( IsNetBiosValid( value, Strict ) )
          {
            _Value = value;
          }
          else
          {
            Clear();
          }
          break;
        case EColumn.Description:
          Description = value;
          break;
      }
    }

    public static bool IsNetBiosValid( string value, bool strict )
    {
      // Null or empty text stops the check before either NetworkUtils call runs.
      return ( !string.IsNullOrEmpty( value ) && NetworkUtils.IsValidNetBios( value, true ) && NetworkUtils.IsComputerName( value, strict, true ) );
    }

    public override int GetInvalidColumnIndex()
    {
      // Validates the stored name again with the current Strict flag, so turning Strict on after a
      // lenient write can flag a value that was accepted earlier.
      if ( !IsNetBiosValid( _Value, Strict ) )
      {
        return (int)EColumn.Value;
      }

      return Valid;
    }
  }
}
