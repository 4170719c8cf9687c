/// <summary>
/// Edition field names; all equal their member names except ProductId, whose value is ProductID.
/// </summary>
internal static class EditionFieldNames
{
  public const string End = nameof(End);
  public const string ProductId = "ProductID";
  public const string Edition = nameof(Edition);
  public const string Users = nameof(Users);
  public const string Signature = nameof(Signature);
}
