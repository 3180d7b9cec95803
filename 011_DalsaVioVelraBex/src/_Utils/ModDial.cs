using System;

namespace DalsaVio.VelraBex._Utils
{
   /// <summary>
   /// Builds or parses one framed message for the service daemon. Header: version byte at 0,
   /// message id at 1, parameter size at 5, answer size or error at 9, flag at 13. The
   /// null-terminated module name starts at 17, followed by the function name. The serialized
   /// parameters make up the tail of the buffer.
   /// </summary>
   public sealed class ModDial : IDisposable
   {
      // Constants
      internal const int HEADER_LENGTH = 17;
      internal const byte cVERSION = 0;
      internal const int cMSGID = 0;
      internal const int cFLAG = 13;

      //Fields
      private NetMessage _msg = new NetMessage();
      private bool _isAnswer;
      private byte _version;
      private int _msgID;

      // Variables
      public static string[] error = new string[]{
         "Ok",
         "Destination doesn't exist.",
         "Connection timeout.",
         "Access refused.",
         "Communication aborted.",
         "Other kind of error.",
         "Unexpected deconnection.",
         "Parameter received is incorrect.",
         "Error while calling modpeers function.",
         "Connection manager called the error callback.",
         "A filter is active server, this action is not authorized."};

      // Enums
      private enum eDialPos : int
      {
         /// <summary>
         /// Some positions share an offset because demands and answers use the same header bytes
         /// differently. Offset 9 holds the answer size in a demand and the error in an answer.
         /// Offset 13 holds the flag in a demand and the answer parameters in an answer.
         /// </summary>
         version = 0,
         id = 1,
         paramSize = 5,
         error = 9,
         answerSize = 9,
         flag = 13,
         answerParam = 13,
         moduleName = 17,
      }

      /// <summary>
      /// Byte array util for .Net serialization
      /// </summary>
      public byte[] Buffer
      {
         get
         {
            return _msg.Buffer;
         }
      }

      /// <summary>
      /// Protocol Version
      /// </summary>
      public byte Version
      {
         get
         {
            return Buffer[0];
         }
      }

      /// <summary>
      /// Demand/Answer msg ID
      /// </summary>
      public int msgID
      {
         get
         {
            return _msg.ToInt(1);
         }
         set
         {
            _msg.Add(value, 1);
         }
      }

      /// <summary>
      /// Serialized param size
      /// </summary>
      public int paramSize
      {
         get
         {
            return _msg.ToInt((int) eDialPos.paramSize);
         }
      }

      /// <summary>
      /// Expected size of answer when demand
      /// </summary>
      public int AnswerSize
      {
         get
         {
            return _msg.ToInt((int) eDialPos.answerSize);
         }
      }

      /// <summary>
      /// Network flag indication consumer timout activity
      /// </summary>
      public int Flag
      {
         get
         {
            return _msg.ToInt(cFLAG);
         }
      }

      /// <summary>
      /// Is error when answer from daemon
      /// </summary>
      private int Error
      {
         // Reads offset 9, the same bytes as AnswerSize, so this is meaningful only on an answer.
         get
         {
            return _msg.ToInt((int) eDialPos.answerSize);
         }
      }

      /// <summary>
      /// Module name when demand / null when answer
      /// </summary>
      public string moduleName
      {
         get
         {
            return _msg.ToString(HEADER_LENGTH);
         }
      }

      /// <summary>
      /// Function name when demand/ null when answer
      /// </summary>
      public string functionName
      {
         get
         {
            // The + 1 skips the terminator after the module name. The function name is found only
            // if it is written right after the module name.
            return _msg.ToString(HEADER_LENGTH + moduleName.Length + 1);
         }
      }

      /// <summary>
      /// Deserialized parameters when demand / answer
      /// </summary>
      public byte[] Param
      {
         get
         {
            // Parameters are taken from the end of the buffer. For example, a 40-byte buffer with
            // paramSize 8 gives the bytes 32 to 39.
            return _msg.ToByte(Buffer.Length - paramSize, paramSize);
         }
      }

      /// <summary>
      /// Gets the string corresponding to an error
      /// </summary>
      /// <returns></returns>
      public string getError()
      {
         // No error, return empty
         if(Error == 0)
         {
            return string.Empty;
         }

         // An error code beyond the table ends up in the catch and maps to the generic entry at
         // index 5.
         try
         {
            // Return the string
            return error[Error];
         }
         catch
         {
            // Unknown error
            return error[5];
         }
      }

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="module"></param>
      /// <param name="func"></param>
      /// <param name="param"></param>
      /// <param name="flag"></param>
      public ModDial(eModNames module, eModFunctions func, NetMessage param, int rsize, int flag)
      {
         // Add general information
         _msg.Add(_version);
         // _version and _msgID are never assigned here, so new demands go out with 0 in both
         // fields.
         _msg.Add(_msgID);

         // Size of serialized params
         if(param != null)
         {
            // This writes 0 as the parameter size for a null param, keeping the header at a fixed
            // 17 bytes.
            _msg.Add(param.Length);
         }
         else
         {
            _msg.Add(0);
         }

         // Add answer size
         _msg.Add(rsize);

         // Add the flag value
         _msg.Add(flag);

         // Add module and function name
         _msg.Add(module.ToString(), true);
         _msg.Add(func.ToString(), true);

         // Add params if any
         if(param != null && 0 < param.Length)
         {
            _msg.Add(param);
         }

      }

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="param">Buffer containing all dial data</param>
      /// <param name="isAnswer">If message is an answer</param>
      public ModDial(byte[] param, bool isAnswer)
      {
         _isAnswer = isAnswer;

         // The received bytes are copied in as they are. The getters then read the header straight
         // out of this buffer.
         _msg.Add(param, true);
      }

      public void Dispose()
      {
         _msg.Dispose();
      }
   }
}
