/*
 * A sealed exception type; each constructor just forwards to Exception.
 */
using System;

internal sealed class ChainedException : Exception
{
  public ChainedException(string message)
    : base(message)
  {

  }

  /// <summary>
  /// Passes the cause on as InnerException.
  /// </summary>
  public ChainedException(string message, Exception innerException)
    : base(message, innerException)
  {

  }

  public ChainedException()
  {

  }
}
