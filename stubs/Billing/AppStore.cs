// Stand-in for the app store's billing: it always answers unpaid. Only test code may supply a paying IStore.
namespace Billing
{
    public interface IStore
    {
        bool Purchase(string productId);
    }

    public class AppStore : IStore
    {
        public bool Purchase(string productId)
        {
            UnityEngine.Debug.Log("AppStore: " + productId + " not paid");
            return false;
        }
    }
}
