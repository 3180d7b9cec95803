/*
 * Holds the four texts of a log message (notification, short, long and external) along with a loc
 * label and a Guid identifier, and renders them in four forms. ToString(lid) gives a text line,
 * GetBytes gives a byte record, ToXmlCallBack gives XML attributes and AddLine gives list-view
 * rows. The static To/GetDefault variants produce the same text and byte layouts with every
 * message field empty. All message setters share one rule: null or any text of 512 characters or
 * more is ignored, and the previous value is kept. The static Definition* labels are resolved
 * once, when the type is initialized.
 */
namespace DalsaVio.VelraBex.Types.Monitoring.Logs.Resources
{
  using System;
  using System.ComponentModel;
  using System.Globalization;
  using System.IO;
  using System.Text;
  using System.Windows.Forms;
  using System.Xml;

  using DalsaVio;
  using DalsaVio._Localization;
  using DalsaVio._Resources;
  using DalsaVio._Utils;
  using DalsaVio._Controls;

  public class FilterMessage : XmlGenerable
  {
    // ======================================== public static - Properties

    public static string DefinitionShortMessage
    {
      get => _DefinitionShortMessage;
    }

    public static string DefinitionLongMessage
    {
      get => _DefinitionLongMessage;
    }

    public static string DefinitionPopMessage
    {
      get => _DefinitionPopMessage;
    }

    public static string DefinitionExternMessage
    {
      get => _DefinitionExternMessage;
    }

    // ======================================== public - Properties

    [Browsable(false)]
    public string Loc
    {
      get => _loc;

      set => _loc = value;
    }

    [Browsable(false)]
    public Guid Identifier
    {
      get => _Identifier;

      set => _Identifier = value;
    }

    [LocalizableName("Short message")]
    public string ShortMessage
    {
      get => _ShortMessage;

      set
      {
        if (value == null)
        {
          return;
        }

        // The length check is strict, so 511 characters are accepted and 512 are silently dropped,
        // keeping the old text; the same rule applies to all four message setters.
        if (value.Length < _MaxLength)
        {
          _ShortMessage = value;
        }
      }
    }

    [LocalizableName("Long message")]
    public string LongMessage
    {
      get => _LongMessage;

      set
      {
        if (value == null)
        {
          return;
        }

        if (value.Length < _MaxLength)
        {
          _LongMessage = value;
        }
      }
    }

    [LocalizableName("Notification message")]
    public string PopMessage
    {
      get => _PopMessage;

      set
      {
        if (value == null)
        {
          return;
        }

        if (value.Length < _MaxLength)
        {
          _PopMessage = value;
        }
      }
    }

    [LocalizableName("External message")]
    public string ExternMessage
    {
      get => _ExternMessage;

      set
      {
        if (value == null)
        {
          return;
        }

        if (value.Length < _MaxLength)
        {
          _ExternMessage = value;
        }
      }
    }

    // ======================================== public - Methods

    public string ToString(ushort lid)
    {
      // Field order is notification, short, long, external, then lid, each in double quotes and
      // joined by U+00A0; e.g. notification "Hi", others empty, lid 7 gives "Hi"·""·""·""·"7" with
      // · as the no-break space.
      return string.Format(CultureInfo.InvariantCulture,
                           @"""{1}""{0}""{2}""{0}""{3}""{0}""{4}""{0}""{5}""",
                           '\u00A0',
                           _PopMessage,
                           _ShortMessage,
                           _LongMessage,
                           _ExternMessage,
                           lid);
    }

    public static string ToDefaultString(ushort lid)
    {
      // Same five-field layout as ToString(lid), with all four message fields empty, so only lid
      // carries data.
      return string.Format(CultureInfo.InvariantCulture,
                           @"""{1}""{0}""{2}""{0}""{3}""{0}""{4}""{0}""{5}""",
                           '\u00A0',
                           string.Empty,
                           string.Empty,
                           string.Empty,
                           string.Empty,
                           lid);
    }

    /// <summary>
    /// Record separators; 255 and 253 can never appear in UTF-8 encoded text, so they cannot be
    /// confused with bytes of a message.
    /// </summary>
    static byte _specialBlock = 255;
    static byte _specialBlockScript = 253;

    /// <summary>
    /// Writes notification, short, long and external as quoted UTF-8, each followed by byte 255,
    /// then the quoted lid; a null stream writes nothing and returns without error.
    /// </summary>
    public void GetBytes(Stream stream, ushort lid, Guid value)
    {
      if (stream == null)
      {
        return;
      }

      // POP MESSAGE
      byte[] bytes = Encoding.UTF8.GetBytes(string.Format(CultureInfo.InvariantCulture,
                                                          @"""{0}""",
                                                          _PopMessage));
      stream.Write(bytes, 0, bytes.Length);

      stream.WriteByte(_specialBlock);

      // SHORT MESSAGE
      bytes = Encoding.UTF8.GetBytes(string.Format(CultureInfo.InvariantCulture,
                                                   @"""{0}""",
                                                   _ShortMessage));
      stream.Write(bytes, 0, bytes.Length);

      stream.WriteByte(_specialBlock);

      // LONG MESSAGE
      bytes = Encoding.UTF8.GetBytes(string.Format(CultureInfo.InvariantCulture,
                                                   @"""{0}""",
                                                   _LongMessage));
      stream.Write(bytes, 0, bytes.Length);

      stream.WriteByte(_specialBlock);

      // EXTERN MESSAGE
      bytes = Encoding.UTF8.GetBytes(string.Format(CultureInfo.InvariantCulture,
                                                   @"""{0}""",
                                                   _ExternMessage));
      stream.Write(bytes, 0, bytes.Length);

      stream.WriteByte(_specialBlock);

      // ID
      bytes = Encoding.UTF8.GetBytes(string.Format(CultureInfo.InvariantCulture,
                                                   @"""{0}""",
                                                   lid));
      stream.Write(bytes, 0, bytes.Length);

      // The script block is optional: byte 253 plus the quoted Guid in its default hyphenated
      // 36-character form is appended only for a non-empty Guid.
      if (value != Guid.Empty)
      {
        stream.WriteByte(_specialBlockScript);

        // ID
        bytes = Encoding.UTF8.GetBytes(string.Format(CultureInfo.InvariantCulture,
                                                     @"""{0}""",
                                                     value.ToString()));
        stream.Write(bytes, 0, bytes.Length);
      }
    }

    public static void GetDefaultBytes(Stream stream,
                                       ushort lid,
                                       Guid value)
    {
      if (stream == null)
      {
        return;
      }

      // The buffer holds just two quote bytes and is written four times to stand for the four
      // empty message fields.
      byte[] bytes = Encoding.UTF8.GetBytes(string.Format(CultureInfo.InvariantCulture,
                                                          @"""{0}""",
                                                          string.Empty));
      stream.Write(bytes, 0, bytes.Length);

      stream.WriteByte(_specialBlock);

      stream.Write(bytes, 0, bytes.Length);

      stream.WriteByte(_specialBlock);

      stream.Write(bytes, 0, bytes.Length);

      stream.WriteByte(_specialBlock);

      stream.Write(bytes, 0, bytes.Length);

      stream.WriteByte(_specialBlock);

      // From here the layout matches GetBytes exactly: quoted lid, then the optional 253 and Guid
      // block.
      bytes = Encoding.UTF8.GetBytes(string.Format(CultureInfo.InvariantCulture,
                                                   @"""{0}""",
                                                   lid));
      stream.Write(bytes, 0, bytes.Length);

      if (value != Guid.Empty)
      {
        stream.WriteByte(_specialBlockScript);

        bytes = Encoding.UTF8.GetBytes(string.Format(CultureInfo.InvariantCulture,
                                                     @"""{0}""",
                                                     value.ToString()));
        stream.Write(bytes, 0, bytes.Length);
      }
    }

    /// <summary>
    /// Shows the four messages as title/value rows in the order short, long, notification,
    /// external, which differs from the serialization order; the item strings match this class's
    /// property names.
    /// </summary>
    public void AddLine(ListViewEx list)
    {
      if (list == null)
      {
        return;
      }

      // Earlier content and selection are dropped before the four rows are built; a null list is
      // ignored.
      list.SelectedLines.Clear();
      list.Lines.Clear();

      ListViewLineEx shortMessage = new ListViewLineEx(3, list.Lines, this);
      shortMessage.Items.Add(new ListViewItemEx("DefinitionShortMessage",
                                                eItemInfo.Title, false));
      shortMessage.Items.Add(new ListViewItemEx("ShortMessage", eItemInfo.Value, false));

      ListViewLineEx longMessage = new ListViewLineEx(3, list.Lines, this);
      longMessage.Items.Add(new ListViewItemEx("DefinitionLongMessage",
                                               eItemInfo.Title, false));
      longMessage.Items.Add(new ListViewItemEx("LongMessage", eItemInfo.Value, false));

      ListViewLineEx notificationMessage = new ListViewLineEx(3, list.Lines, this);
      notificationMessage.Items.Add(new ListViewItemEx("DefinitionPopMessage",
                                                       eItemInfo.Title, false));
      notificationMessage.Items.Add(new ListViewItemEx("PopMessage", eItemInfo.Value, false));

      ListViewLineEx externMessage = new ListViewLineEx(3, list.Lines, this);
      externMessage.Items.Add(new ListViewItemEx("DefinitionExternMessage",
                                                 eItemInfo.Title, false));
      externMessage.Items.Add(new ListViewItemEx("ExternMessage", eItemInfo.Value, false));
    }

    // ======================================== private - Fields

    private string _loc = string.Empty;

    /// <summary>
    /// Message fields start empty and their setters reject null, so the getters, ToString(lid) and
    /// GetBytes never see a null message.
    /// </summary>
    private Guid _Identifier = Guid.Empty;
    private string _ShortMessage = string.Empty;
    private string _LongMessage = string.Empty;
    private string _PopMessage = string.Empty;

    private string _ExternMessage = string.Empty;
    /// <summary>
    /// Evaluated once at type initialization and never reassigned.
    /// </summary>
    private static string _DefinitionShortMessage =
      Messages.GetString("Short message", true);
    private static string _DefinitionLongMessage =
      Messages.GetString("Long message", true);
    private static string _DefinitionPopMessage =
      Messages.GetString("Notification message", true);
    private static string _DefinitionExternMessage =
      Messages.GetString("External message", true);
    /// <summary>
    /// The shared upper bound used by all four message setters.
    /// </summary>
    private static int _MaxLength = 512;

    // ======================================== public - Constructors

    public FilterMessage(string loc)
    {
      Loc = loc;
    }

    /// <summary>
    /// Goes through the property setters, so a null or overlong argument leaves that message at its
    /// current value, empty for a new object.
    /// </summary>
    private void Init(
                      string shortMessage,
                      string longMessage,
                      string notification,
                      string externMessage,
                      string loc
                     )
    {
      ShortMessage = shortMessage;
      LongMessage = longMessage;
      PopMessage = notification;
      ExternMessage = externMessage;
      Loc = loc;
    }

    public FilterMessage(FilterMessage from)
    {
      // A null source gives an object with all messages and Loc empty.
      if (from == null)
        return;

      // Identifier is not part of the copy and stays Guid.Empty.
      Init(
           from.ShortMessage,
           from.LongMessage,
           from.PopMessage,
           from.ExternMessage,
           from.Loc);
    }

    public FilterMessage(string shortMessage,
                         string longMessage,
                         string notification,
                         string externMessage,
                         string loc)
    {
      Init(
           shortMessage,
           longMessage,
           notification,
           externMessage,
           loc);
    }

    /// <summary>
    /// Writes the four messages in the same order as GetBytes; Loc and Identifier are not written.
    /// </summary>
    public override void ToXmlCallBack(object sender, XmlTextWriter w)
    {
      XmlUtils.WriteAttribute(this, "PopMessage", PopMessage, w);
      XmlUtils.WriteAttribute(this, "ShortMessage", ShortMessage, w);
      XmlUtils.WriteAttribute(this, "LongMessage", LongMessage, w);
      XmlUtils.WriteAttribute(this, "ExternMessage", ExternMessage, w);
    }

    public override string ToString()
    {
      // Returns the loc label; this is null if the object was built with a null loc.
      return Loc;
    }
  }
}
