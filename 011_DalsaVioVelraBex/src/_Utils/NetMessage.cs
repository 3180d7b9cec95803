using System;
using System.IO;
using System.Net;
using System.Text;

namespace DalsaVio.VelraBex._Utils
{
   /// <summary>
   /// Growing byte buffer of a message to the management server. Integers are written in network
   /// order unless told otherwise; strings are ASCII unless an encoding is given.
   /// </summary>
   public sealed class NetMessage : IDisposable
   {
      private MemoryStream _stream = new MemoryStream();

      public byte[] Buffer
      {
         get { return _stream.ToArray(); }
      }

      public int Length
      {
         get { return (int)_stream.Length; }
      }

      public void Add(byte value)
      {
         _stream.WriteByte(value);
      }

      public void Add(short value)
      {
         Write(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(value)));
      }

      public void Add(int value)
      {
         Write(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(value)));
      }

      public void Add(uint value, bool networkOrder)
      {
         Write(BitConverter.GetBytes(networkOrder ? (uint)IPAddress.HostToNetworkOrder((int)value) : value));
      }

      /// <summary>
      /// Overwrites the int at position, leaving the write position at the end.
      /// </summary>
      public void Add(int value, int position)
      {
         long end = _stream.Length;
         _stream.Position = position;
         Write(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(value)));
         _stream.Position = Math.Max(end, _stream.Position);
      }

      public void Add(string value)
      {
         Add(value, false);
      }

      public void Add(string value, bool terminated)
      {
         Add(value, terminated, Encoding.ASCII);
      }

      public void Add(string value, bool terminated, Encoding encoding)
      {
         Write(encoding.GetBytes(terminated ? value + "\0" : value));
      }

      /// <summary>
      /// Adds the bytes as they are, or after their length when raw is false.
      /// </summary>
      public void Add(byte[] data, bool raw)
      {
         if (!raw)
         {
            Add(data.Length);
         }
         Write(data);
      }

      public void Add(byte[] data)
      {
         Add(data, true);
      }

      public void Add(NetMessage message)
      {
         Write(message.Buffer);
      }

      public int ToInt(int position)
      {
         return IPAddress.NetworkToHostOrder(BitConverter.ToInt32(_stream.GetBuffer(), position));
      }

      /// <summary>
      /// Reads the null-terminated ASCII string starting at position.
      /// </summary>
      public string ToString(int position)
      {
         byte[] buffer = _stream.GetBuffer();
         int end = position;
         while (end < _stream.Length && buffer[end] != 0)
         {
            end++;
         }
         return Encoding.ASCII.GetString(buffer, position, end - position);
      }

      public byte[] ToByte(int position, int length)
      {
         byte[] result = new byte[length];
         Array.Copy(_stream.GetBuffer(), position, result, 0, length);
         return result;
      }

      private void Write(byte[] data)
      {
         _stream.Write(data, 0, data.Length);
      }

      public void Dispose()
      {
         _stream.Dispose();
      }
   }
}
