/*
 * Names the inventory section; nameof keeps the value equal to Inventory.
 */
namespace RalroRa
{
  public static class InventorySection
  {
    public const string Inventory = nameof(Inventory);
  }
}
