// Stand-in for Unity IAP's purchasing modules (UnityEngine.Purchasing): the standard module names
// the platform's store and carries nothing else.
namespace UnityEngine.Purchasing
{
    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }
}
