/*
 * Fetches the database key from a connected server. It sends a length-prefixed request, reads a
 * length-prefixed reply, checks it and returns its parameter payload. It returns null on a
 * non-positive size or on any exception.
 */
using System;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Utils;

namespace DalsaVio.VelraBex.Nep
{
  internal class ComNep : NetworkBaseConnection
  {
    public byte[] FDEGetNepDBKey()
    {
      try
      {
        using (NetMessage error = new NetMessage())
          using (ModPeers message = new ModPeers(eModNames.Database, eModFunctions.FDE, eModFunctions.Nep, error))
          {
            TrySend(message.Buffer.Length);
            TrySend(message.Buffer);
          }
        int size = TryRecvInt();
        if (size > 0)
        {
          using (ModPeers answer = new ModPeers(TryRecvBytes(size)))
          {
            checkAnswer(answer);
            return answer.getParamMessage();
          }
        }
      }
      catch (Exception)
      {
        return null;
      }
      return null;
    }
  }
}
