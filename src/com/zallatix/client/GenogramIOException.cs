/*
 * Defines an exception that carries only a message string, which it passes to the base Exception.
 */
using System;

using static com.zallatix.client.Framework;
using com.zallatix.doc;
using com.zallatix.util;

namespace com.zallatix.client
{
  public class GenogramIOException : Exception
  {
    public GenogramIOException(String s) : base(s) {}
  } // GenogramIOException
}
