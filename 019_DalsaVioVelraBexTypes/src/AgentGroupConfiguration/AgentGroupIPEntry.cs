/*
 * Agent group row that holds an IPv4 address, an address range or a CIDR subnet. Setting Value
 * classifies the text with IsIPValid and keeps it together with its kind, or clears the row when
 * no kind fits. The Compute methods split up the stored text only for their own kind and return
 * empty for any other kind. The static Build methods go the other way and assemble value text from
 * parts; BuildSubnetValue turns a dotted mask into its prefix length.
 */
using DalsaVio;
using DalsaVio._Utils;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Net;

namespace DalsaVio.VelraBex.Types.AgentGroupConfiguration
{
  public class AgentGroupIPEntry : AgentGroupEntry
  {
    #region Nested types

    [SuppressMessage( "Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible" )]
    [SuppressMessage( "Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "EIP" )]
    public enum EIPEntryType
    {
      Undefined = 0,
      IP,
      IPRange,
      Subnet
    }
    #endregion

    public override EEntryType EntryType { get { return EEntryType.IP; } }

    [Browsable( false )]
    public EIPEntryType IPEntryType { get { return _IPEntryType; } }

    [LocalizableName( "__g_column_type__" )]
    [Rank( 0 )]
    [LocalizableEnumTypeConverter( new[] { "__g_undefined_host_type__", "__g_ip_host_type__", "__g_range_host_type__", "__g_subnet_host_type__" }, typeof( EIPEntryType ), typeof( GenericEnumTypeConverter ) )]
    public override string DisplayEntryType { get { return _IPEntryType.ToString(); } }

    /// <summary>
    /// Set only in ValidateAndSetNewValue, before the value is accepted or cleared; Clear does not
    /// reset it, so after a rejected value it stays Undefined.
    /// </summary>
    private EIPEntryType _IPEntryType;

#pragma warning disable CA2227 // Collection properties should be read only
    public string ComputeIP()
    {
      if ( IPEntryType == EIPEntryType.IP )
      {
        return Value;
      }
      return string.Empty;
    }

    public string ComputeRangeFrom()
    {
      if ( IPEntryType == EIPEntryType.IPRange )
      {
        return NetworkUtils.GetIPRangeFrom( Value );
      }
      return string.Empty;
    }

    public string ComputeRangeTo()
    {
      if ( IPEntryType == EIPEntryType.IPRange )
      {
        return NetworkUtils.GetIPRangeTo( Value );
      }
      return string.Empty;
    }

    public string ComputeSubnet()
    {
      if ( IPEntryType == EIPEntryType.Subnet )
      {
        string[] subnetAndMask = Value.Split( '/' );
        if ( subnetAndMask.Length == 2 ) //CIDR Notation
        {
          return subnetAndMask[ 0 ];
        }
      }
      return string.Empty;
    }

    public string ComputeMaskLength()
    {
      if ( IPEntryType == EIPEntryType.Subnet )
      {
        string[] subnetAndMask = Value.Split( '/' );
        if ( subnetAndMask.Length == 2 ) //CIDR Notation
        {
          // Returned as text without parsing, unlike ComputeMaskIP, which needs a number.
          return subnetAndMask[ 1 ];
        }
      }
      return string.Empty;
    }

    public string ComputeMaskIP()
    {
      if ( IPEntryType == EIPEntryType.Subnet )
      {
        string[] subnetAndMask = Value.Split( '/' );

        int maskLength;
        if ( subnetAndMask.Length == 2 && int.TryParse( subnetAndMask[ 1 ], out maskLength ) ) //CIDR Notation
        {
          return NetworkUtils.SlashToIP( maskLength );
        }

      }
      return string.Empty;
    }

    public static int SubnetMaskIPToMaskLength( string value )
    {
      IPAddress address;
      if ( !IPAddress.TryParse( value, out address ) )
        return -1;

      byte[] bytes = address.GetAddressBytes();
      System.Array.Reverse( bytes );

      int maskLength = 32;
      foreach ( bool msb in new System.Collections.BitArray( bytes ) )
      {
        if ( msb )
        {
          return maskLength;
        }
        --maskLength;
      }

      return maskLength;
    }

    public static string BuildIPValue( string ip )
    {
      return ip;
    }

    public static string BuildRangeValue( string from, string to )
    {
      return from + "-" + to;
    }

    public static string BuildSubnetValue( string subnet, string maskAsIP )
    {
      int maskLength = SubnetMaskIPToMaskLength( maskAsIP );
      if ( maskLength < 0 )
      {
        return string.Empty;
      }

      return BuildSubnetValue( subnet, maskLength );
    }

    public static string BuildSubnetValue( string subnet, int maskLen )
    {
      return subnet + "/" + maskLen.ToString( CultureInfo.InvariantCulture );
    }

    public static bool ValidateIPRange( IPAddress ipFrom, IPAddress ipTo )
    {
      if ( ipFrom == null )
        throw new System.ArgumentNullException( "ipFrom" );

      if ( ipTo == null )
        throw new System.ArgumentNullException( "ipTo" );

      byte[] ipFromBytes = ipFrom.GetAddressBytes();
      byte[] ipToBytes = ipTo.GetAddressBytes();

      // only IPV4
      for ( int index = 0; index < 4; ++index )
      {
        if ( ipFromBytes[ index ] != ipToBytes[ index ] )
        {
          return ipFromBytes[ index ] < ipToBytes[ index ]; //  return empty range
        }
      }

      // same ip
      return true;
    }

    private static bool ValidateIPRange( string range )
    {
      IPAddress ipFrom;
      // If either end fails to parse, the whole range is invalid and the range kind is not chosen.
      if ( !IPAddress.TryParse( NetworkUtils.GetIPRangeFrom( range ), out ipFrom ) )
        return false;

      IPAddress ipTo;
      if ( !IPAddress.TryParse( NetworkUtils.GetIPRangeTo( range ), out ipTo ) )
        return false;

      return ValidateIPRange( ipFrom, ipTo );
    }
#pragma warning restore

    protected override void ValidateAndSetNewValue( string value, int attributeIndex )
    {
      switch ( (EColumn)attributeIndex )
      {
        case EColumn.Value:
          {
            // Classifies the text first and sets the kind even when the text is rejected, so
            // IPEntryType reflects the last value written and is Undefined after a rejection.
            _IPEntryType = IsIPValid( value );
            if ( IPEntryType != EIPEntryType.Undefined )
            {
              _Value = value;
            }
            else
            {
              Clear();
            }
          }
          break;
        case EColumn.Description:
          {
            Description = value;
          }
          break;
      }
    }

    public static EIPEntryType IsIPValid( string value ) // Public for Agent tests
    {
      // The checks run in the order IP, range, subnet, and the first one that passes wins. A range
      // also needs its start not above its end, so a reversed range falls through to the subnet
      // check.
      EIPEntryType ipType = EIPEntryType.Undefined;
      if ( NetworkUtils.IsValidIp( value ) )
      {
        ipType = EIPEntryType.IP; // No previous reserved IP address check
      }
      else if ( NetworkUtils.IsValidIpRange( value ) && ValidateIPRange( value ) )
      {
        ipType = EIPEntryType.IPRange; // No previous reserved IP address check
      }
      else if ( NetworkUtils.IsValidIpMask( value ) )
      {
        ipType = EIPEntryType.Subnet; // No previous reserved IP address check
      }

      return ipType;
    }

    public override int GetInvalidColumnIndex()
    {
      // Empty text or an unclassified kind flags the Value column; the stored text itself is not
      // checked again.
      if ( string.IsNullOrEmpty( _Value ) || _IPEntryType == EIPEntryType.Undefined )
      {
        return (int)EColumn.Value;
      }

      return Valid;
    }
  }
}
