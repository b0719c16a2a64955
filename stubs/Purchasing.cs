// Stands in for Unity IAP (UnityEngine.Purchasing): only the names the game's scripts mention.
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    /// <summary>Only named by the scripts (a field that stays null).</summary>
    public class ConfigurationBuilder
    {
    }
}
