/// <summary>
/// Section names of a product file, each value equal to its member name.
/// </summary>
internal static class ProductPartNames
{
  public const string Main = nameof(Main);
  public const string Product = nameof(Product);
  public const string Support = nameof(Support);
  public const string Signature = nameof(Signature);
}
