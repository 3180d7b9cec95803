using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Globalization;
using System.Data.Common;

namespace DalsaVio.VelraBex.SQLite
{
  /// <summary>
  /// Values must equal the native result codes, because every native int is cast straight to this
  /// enum.
  /// </summary>
  public enum eSQLite3Errors
  {
    SQLITE_OK = 0,   /* Successful result */
    /* beginning-of-error-codes */
    SQLITE_ERROR = 1,   /* SQL error or missing database */
    SQLITE_INTERNAL = 2,   /* Internal logic error in SQLite */
    SQLITE_PERM = 3,   /* Access permission denied */
    SQLITE_ABORT = 4,   /* Callback routine requested an abort */
    SQLITE_BUSY = 5,   /* The database file is locked */
    SQLITE_LOCKED = 6,   /* A table in the database is locked */
    SQLITE_NOMEM = 7,   /* A malloc() failed */
    SQLITE_READONLY = 8,   /* Attempt to write a readonly database */
    SQLITE_INTERRUPT = 9,   /* Operation terminated by sqlite3_interrupt()*/
    SQLITE_IOERR = 10,   /* Some kind of disk I/O error occurred */
    SQLITE_CORRUPT = 11,   /* The database disk image is malformed */
    SQLITE_NOTFOUND = 12,   /* NOT USED. Table or record not found */
    SQLITE_FULL = 13,   /* Insertion failed because database is full */
    SQLITE_CANTOPEN = 14,   /* Unable to open the database file */
    SQLITE_PROTOCOL = 15,   /* NOT USED. Database lock protocol error */
    SQLITE_EMPTY = 16,   /* Database is empty */
    SQLITE_SCHEMA = 17,   /* The database schema changed */
    SQLITE_TOOBIG = 18,   /* Too much data for one row of a table */
    SQLITE_CONSTRAINT = 19,   /* Abort due to constraint violation */
    SQLITE_MISMATCH = 20,   /* Data type mismatch */
    SQLITE_MISUSE = 21,    /* Library used incorrectly */
    SQLITE_NOLFS = 22,   /* Uses OS features not supported on host */
    SQLITE_AUTH = 23,   /* Authorization denied */
    SQLITE_FORMAT = 24,   /* Auxiliary database format error */
    SQLITE_RANGE = 25,   /* 2nd parameter to sqlite3_bind out of range */
    SQLITE_NOTADB = 26,   /* File opened that is not a database file */
    SQLITE_ROW = 100,  /* sqlite3_step() has another row ready */
    SQLITE_DONE = 101   /* sqlite3_step() has finished executing */
    /* end-of-error-codes */
  }

  /*
** CAPI3REF: Flags For File Open Operations
**
** These bit values are intended for use in the
** 3rd parameter to the [sqlite3_open_v2()] interface and
** in the 4th parameter to the xOpen method of the
** [sqlite3_vfs] object.
*/
  [Flags]
  public enum eSQLite3FileOpenFlags
  {
    /// <summary>
    /// Bits are passed unchanged as the int flags argument of the native open, so they must match
    /// the native values.
    /// </summary>
    SQLITE_OPEN_READONLY = 0x00000001,  /* Ok for sqlite3_open_v2() */
    SQLITE_OPEN_READWRITE = 0x00000002,  /* Ok for sqlite3_open_v2() */
    SQLITE_OPEN_CREATE = 0x00000004,  /* Ok for sqlite3_open_v2() */
    SQLITE_OPEN_DELETEONCLOSE = 0x00000008,  /* VFS only */
    SQLITE_OPEN_EXCLUSIVE = 0x00000010,  /* VFS only */
    SQLITE_OPEN_MAIN_DB = 0x00000100,  /* VFS only */
    SQLITE_OPEN_TEMP_DB = 0x00000200,  /* VFS only */
    SQLITE_OPEN_TRANSIENT_DB = 0x00000400,  /* VFS only */
    SQLITE_OPEN_MAIN_JOURNAL = 0x00000800,  /* VFS only */
    SQLITE_OPEN_TEMP_JOURNAL = 0x00001000,  /* VFS only */
    SQLITE_OPEN_SUBJOURNAL = 0x00002000,  /* VFS only */
    SQLITE_OPEN_MASTER_JOURNAL = 0x00004000  /* VFS only */,
    SQLITE_OPEN_NOMUTEX = 0x00008000,  /* Ok for sqlite3_open_v2() */
    SQLITE_OPEN_FULLMUTEX = 0x00010000,  /* Ok for sqlite3_open_v2() */
  }

  /// <summary>
  /// Owns one native database handle in _db. Close finalizes every statement still open on it
  /// before closing it.
  /// </summary>
  public class skSQLite3 : IDisposable
  {
    #region Constructors
    public skSQLite3()
    {
    }
    #endregion

    #region Methods
    /// <summary>
    /// No finalizer calls this with false, so the native handle is released only through Dispose or
    /// Close.
    /// </summary>
    protected virtual void Dispose( bool disposing )
    {
      if ( disposing )
        Close();
    }

    public void Dispose()
    {
      Dispose( true );
      GC.SuppressFinalize( this );
    }

    public void Open( String filename, eSQLite3FileOpenFlags flags )
    {
      eSQLite3Errors status = eSQLite3Errors.SQLITE_OK;
      // The native side takes a zero-terminated UTF-8 byte array, not a managed string.
      status = (eSQLite3Errors)InteropSQLite3.sqlite3_open_v2_sk( ConvertToUTF8( filename ), (int)flags, out _db );
      if ( status != eSQLite3Errors.SQLITE_OK )
      {
        // Close runs even on failure, in case the open call still returned a handle. Close does
        // nothing when _db is zero.
        Close();
        throw new IOException( String.Format( "{0}: unable to open '{1}' ({2})", NAME, filename, status ) );
      }
    }

    public void Close()
    {
      if ( _db != IntPtr.Zero )
      {
        IntPtr p;

        // Always asks for the first statement: finalizing removes it, so the next call returns the
        // following one. The loop ends when none remain.
        while ( ( p = InteropSQLite3.sqlite3_next_stmt_sk( _db, IntPtr.Zero ) ) != IntPtr.Zero )
        {
          InteropSQLite3.sqlite3_finalize_sk( p );
        }

        InteropSQLite3.sqlite3_close_sk( _db );
        // Zeroing the handle lets Close and Dispose run any number of times.
        _db = IntPtr.Zero;
      }
    }

    /// <summary>
    /// Runs only the first statement of the query, because the tail is ignored. Every failure
    /// returns false; nothing is thrown.
    /// </summary>
    public bool ExecuteNonQuery( String query, params DbParameter[] parameters )
    {
      byte[] query_buffer = ConvertToUTF8( query );
      // Pinned so the native prepare can read the buffer by address. It is freed in the finally
      // block on every path.
      GCHandle query_gh = GCHandle.Alloc( query_buffer, GCHandleType.Pinned );
      IntPtr query_ptr = query_gh.AddrOfPinnedObject();

      IntPtr p = IntPtr.Zero;
      IntPtr end = IntPtr.Zero;
      int len = 0;
      eSQLite3Errors status = eSQLite3Errors.SQLITE_OK;

      try
      {
        // The length includes the terminating zero byte added by ConvertToUTF8.
        status = (eSQLite3Errors)InteropSQLite3.sqlite3_prepare_v2_sk( _db, query_ptr, query_buffer.Length, out p, out end, out len );

        if ( status != eSQLite3Errors.SQLITE_OK )
        {
          return false;
        }
        // Prepare can report success without producing a statement, and there is then nothing to
        // run.
        if ( p == IntPtr.Zero )
        {
          return false;
        }

        // Bind failures are only traced, so stepping still happens with whatever was bound.
        BindParameters( p, parameters );

        status = (eSQLite3Errors)InteropSQLite3.sqlite3_reset_sk( p );
        if ( status != eSQLite3Errors.SQLITE_OK )
        {
          return false;
        }

        status = (eSQLite3Errors)InteropSQLite3.sqlite3_step_sk( p );

        // SQLITE_ROW is not accepted here, so a statement that yields a row returns false.
        if ( ( status == eSQLite3Errors.SQLITE_OK ) || ( status == eSQLite3Errors.SQLITE_DONE ) )
        {
          return true;
        }

        return false;
      }
      finally
      {
        // Finalizing in finally releases the statement on every return path. Its status is not
        // used.
        if ( p != IntPtr.Zero )
        {
          status = (eSQLite3Errors)InteropSQLite3.sqlite3_finalize_sk( p );
          p = IntPtr.Zero;
        }

        query_gh.Free();
      }
    }
    #endregion

    #region Private
    /// <summary>
    /// Binding is positional: array order gives indexes 1, 2, 3…, and parameter names are ignored.
    /// </summary>
    private void BindParameters( IntPtr stmt, params DbParameter[] parameters )
    {
      eSQLite3Errors status = eSQLite3Errors.SQLITE_OK;
      int parameterIndex = 1;
      byte[] bytes;
      DateTime date;
      int errlen;

      foreach ( DbParameter parameter in parameters )
      {
        switch ( parameter.DbType )
        {
        case DbType.DateTime:
          // Throws InvalidCastException unless Value is a boxed DateTime. Kind is not converted;
          // the clock value is written as stored.
          date = (DateTime)parameter.Value;
          bytes = ConvertToUTF8( date.ToString( DATE_FMT, CultureInfo.InvariantCulture ) );
          status = (eSQLite3Errors)InteropSQLite3.sqlite3_bind_text_sk( stmt, parameterIndex, bytes, bytes.Length, (IntPtr)sqlite3_destructor_type.SQLITE_TRANSIENT );
          break;
        case DbType.Int64:
          // Value must be a boxed Int64; a boxed Int32 would throw InvalidCastException.
          status = (eSQLite3Errors)InteropSQLite3.sqlite3_bind_int64_sk( stmt, parameterIndex, (Int64)parameter.Value );
          break;
        case DbType.Binary:
          bytes = (byte[])parameter.Value;
          // SQLITE_TRANSIENT (-1) makes SQLite take its own copy, because the managed array is
          // only held for the call.
          status = (eSQLite3Errors)InteropSQLite3.sqlite3_bind_blob_sk( stmt, parameterIndex, bytes, bytes.Length, (IntPtr)sqlite3_destructor_type.SQLITE_TRANSIENT );
          break;
        case DbType.String:
        default:
          // Any other DbType is bound as text through ToString. A null Value throws, and DBNull
          // binds as empty text.
          bytes = ConvertToUTF8( parameter.Value.ToString() );
          status = (eSQLite3Errors)InteropSQLite3.sqlite3_bind_text_sk( stmt, parameterIndex, bytes, bytes.Length, (IntPtr)sqlite3_destructor_type.SQLITE_TRANSIENT );
          break;
        }

        if ( status != eSQLite3Errors.SQLITE_OK )
        {
          errlen = 0;
          // ConvertFromUTF8 uses the returned errlen as the byte count, and treats -1 as
          // zero-terminated.
          Trace.WriteLine( ConvertFromUTF8( InteropSQLite3.sqlite3_errmsg_sk( _db, out errlen ), errlen ), "[:::CONSOLE:::]" );
        }

        parameterIndex++;
      }
    }

    /// <summary>
    /// Returns the UTF-8 bytes plus one trailing zero byte, e.g. "é" gives 2 bytes + 1 = 3. A null
    /// string throws.
    /// </summary>
    private byte[] ConvertToUTF8( String str )
    {
      byte[] bytes;
      int length = 0;

      // Don't forget the terminating null character (encoded UTF-8 on 1 byte)
      length = Encoding.UTF8.GetByteCount( str ) + 1;
      bytes = new byte[length];
      // GetBytes returns the count written, which is exactly the index of the spare last byte.
      length = Encoding.UTF8.GetBytes( str, 0, str.Length, bytes, 0 );

      // Make sure there is a terminating zero byte.
      bytes[length] = 0;

      return bytes;
    }

    private String ConvertFromUTF8( IntPtr buffer, int size )
    {
      // A size of 0 or a null pointer yields an empty string.
      if ( size == 0 || buffer == IntPtr.Zero )
      {
        return String.Empty;
      }

      if ( size == -1 )
      {
        // Counts bytes up to the terminator, which is excluded: for "ab\0" size goes 0, 1, 2 and
        // stops at 2.
        do
        {
          size++;
        }
        while ( Marshal.ReadByte( buffer, size ) != 0 );
      }

      byte[] bytes = new byte[size];
      Marshal.Copy( buffer, bytes, 0, size );

      return ( Encoding.UTF8.GetString( bytes, 0, size ) );
    }
    #endregion

    #region Members
    private IntPtr _db = IntPtr.Zero;
    #endregion

    #region Constants
    private const string NAME = "skSQLite3";
    /// <summary>
    /// F drops trailing zeros of the fraction, so the text length varies with the value.
    /// </summary>
    private const string DATE_FMT = "yyyy-MM-dd HH:mm:ss.FFFFFFF";
    #endregion

    #region Internal Structures
    struct sqlite3_destructor_type
    {
      public const int SQLITE_STATIC = 0;
      public const int SQLITE_TRANSIENT = -1;
    }
    #endregion
  }

  internal static class InteropSQLite3
  {
    #region Defines
    /// <summary>
    /// Every import names an _sk entry point of this library with Cdecl. The signatures must match
    /// its exports.
    /// </summary>
    const String SQLITE3_DLL = "sqlite.dll";
    #endregion

    #region Methods
    #region open/close
    [DllImport( SQLITE3_DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint="sqlite3_open_v2_sk" )]
    internal static extern int sqlite3_open_v2_sk( byte[] UTF8filename, int flags, out IntPtr ppDb );

    [DllImport( SQLITE3_DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint="sqlite3_close_sk" )]
    internal static extern int sqlite3_close_sk( IntPtr db );
    #endregion

    #region utils
    [DllImport( SQLITE3_DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint="sqlite3_errmsg_sk" )]
    internal static extern IntPtr sqlite3_errmsg_sk( IntPtr db, out int len );
    #endregion

    #region operation
    /// <summary>
    /// zsql is a raw pointer so the caller can pass the pinned query buffer.
    /// </summary>
    [DllImport( SQLITE3_DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint="sqlite3_prepare_v2_sk" )]
    internal static extern int sqlite3_prepare_v2_sk( IntPtr db, IntPtr zsql, int nbytes, out IntPtr ppStmt, out IntPtr pzTail, out int plen );

    [DllImport( SQLITE3_DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint="sqlite3_reset_sk" )]
    internal static extern int sqlite3_reset_sk( IntPtr stmt );

    [DllImport( SQLITE3_DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint="sqlite3_step_sk" )]
    internal static extern int sqlite3_step_sk( IntPtr stmt );

    [DllImport( SQLITE3_DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint="sqlite3_finalize_sk" )]
    internal static extern int sqlite3_finalize_sk( IntPtr stmt );

    [DllImport( SQLITE3_DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint="sqlite3_next_stmt_sk" )]
    internal static extern IntPtr sqlite3_next_stmt_sk( IntPtr db, IntPtr stmt );

    [DllImport( SQLITE3_DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint="sqlite3_bind_blob_sk" )]
    internal static extern int sqlite3_bind_blob_sk( IntPtr stmt, int i, byte[] zData, int nData, IntPtr xDel );

    [DllImport( SQLITE3_DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint="sqlite3_bind_int64_sk" )]
    internal static extern int sqlite3_bind_int64_sk( IntPtr stmt, int i, Int64 iValue );

    [DllImport( SQLITE3_DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint="sqlite3_bind_text_sk" )]
    internal static extern int sqlite3_bind_text_sk( IntPtr stmt, int i, byte[] zData, int nData, IntPtr xDel );
    #endregion
    #endregion
  }
}
