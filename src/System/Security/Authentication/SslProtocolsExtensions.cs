/*
 * SslProtocols constants cast from integers, visible wherever System.Security.Authentication is
 * imported.
 */
namespace System.Security.Authentication
{
  public static class SslProtocolsExtensions
  {
    public const SslProtocols Tls12 = (SslProtocols)3072;

    public const SslProtocols Tls11 = (SslProtocols)768;
  }
}
