/*
 * Adds SecurityProtocolType constants cast from integers, declared in System.Net so its existing
 * imports already see them.
 */
namespace System.Net
{
  public static class SecurityProtocolTypeExtensions
  {
    public const SecurityProtocolType Tls12 = (SecurityProtocolType)3072;
    public const SecurityProtocolType Tls11 = (SecurityProtocolType)768;
    public const SecurityProtocolType SystemDefault = (SecurityProtocolType)0;
  }
}
