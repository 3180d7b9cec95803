using System;

namespace DalsaVio.VelraBex._Utils
{
   /// <summary>
   /// One framed request to, or answer from, a module of the management server. Header as in
   /// ModDial: version byte at 0, message id at 1, parameter size at 5, error at 9, flag at 13
   /// (1 on an answer). Then the null-terminated module, function and answer function names,
   /// then the parameters.
   /// </summary>
   public sealed class ModPeers : IDisposable
   {
      private NetMessage _msg = new NetMessage();

      public byte[] Buffer
      {
         get { return _msg.Buffer; }
      }

      public int paramSize
      {
         get { return _msg.ToInt(5); }
      }

      public int Error
      {
         get { return _msg.ToInt(9); }
      }

      public string moduleName
      {
         get { return _msg.ToString(ModDial.HEADER_LENGTH); }
      }

      public string functionName
      {
         get { return _msg.ToString(ModDial.HEADER_LENGTH + moduleName.Length + 1); }
      }

      public ModPeers(eModNames module, eModFunctions func, NetMessage param)
         : this(module, func, null, param, false, 0)
      {
      }

      public ModPeers(eModNames module, eModFunctions func, eModFunctions answer)
         : this(module, func, answer, null, false, 0)
      {
      }

      public ModPeers(eModNames module, eModFunctions func, eModFunctions answer, NetMessage param)
         : this(module, func, answer, param, false, 0)
      {
      }

      public ModPeers(eModNames module, eModFunctions func, eModFunctions? answer, NetMessage param, bool isAnswer, int error)
      {
         _msg.Add(ModDial.cVERSION);
         _msg.Add(ModDial.cMSGID);
         _msg.Add(param != null ? param.Length : 0);
         _msg.Add(error);
         _msg.Add(isAnswer ? 1 : 0);
         _msg.Add(module.ToString(), true);
         _msg.Add(func.ToString(), true);
         _msg.Add(answer.HasValue ? answer.Value.ToString() : string.Empty, true);
         if (param != null && 0 < param.Length)
         {
            _msg.Add(param);
         }
      }

      /// <summary>
      /// Reads a received frame.
      /// </summary>
      public ModPeers(byte[] buffer)
      {
         _msg.Add(buffer, true);
      }

      /// <summary>
      /// The parameters, taken from the end of the buffer.
      /// </summary>
      public byte[] getParamMessage()
      {
         return _msg.ToByte(_msg.Length - paramSize, paramSize);
      }

      public string getError()
      {
         if (Error == 0)
         {
            return string.Empty;
         }
         return (Error > 0 && Error < ModDial.error.Length) ? ModDial.error[Error] : ModDial.error[5];
      }

      public void Dispose()
      {
         _msg.Dispose();
      }
   }
}
