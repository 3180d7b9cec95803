/*
 * Declares PasswordTooWeakException, a nested ApplicationException subtype with no data of its
 * own.
 */
using System;

namespace DalsaVio.VelraBex.Plugins.m_Nep
{
  class NepExceptions
  {
    public NepExceptions()
    {
    }

    public class PasswordTooWeakException : System.ApplicationException
    {
      public PasswordTooWeakException()
      {

      }
    


    }


  }
}
