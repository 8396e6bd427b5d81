namespace PRITAVIA
{
	/// <summary>
	/// Any product or purchase it returns must be disposed by the caller.
	/// </summary>
	public interface IInGameBillingService
	{
		IInGameProduct GetProductByToken(string _token);


		/**
		 * Check whether In game purchases are supported
		 */
		bool IsSupported();

		/// <summary>
		/// Returns null when nothing is pending.
		/// </summary>
		IPurchaseResult GetFirstUnfulfilledPurchase();


		/**
		 * Get the total number of available products.
		 */
		int GetProductCount();

		/**
		 * Get a product by index.
		 */
		IInGameProduct GetProductByIndex(int _index);
	}

}
