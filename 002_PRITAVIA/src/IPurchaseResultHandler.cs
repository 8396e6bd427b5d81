/*
 * Receives the outcome of a purchase started through IInGameProduct.Purchase.
 */
namespace PRITAVIA
{
	public interface IPurchaseResultHandler
	{
		void OnPurchaseFinished(IPurchaseResult _result);
	}
}
