/*
 * Defines an exception type whose only constructor takes a message and inner exception.
 */
using System;

namespace Sytato.DigitalLibrary.Lorvinix
{
   public class IndexingException : Exception
   {
      public IndexingException(String message, Exception innerException) : base(message, innerException)
      {
      }
   }
}
