/*
 * Describes a purchasable product; callers dispose it to release the native object behind it.
 */
using System;

namespace PRITAVIA
{
	public interface IInGameProduct : IDisposable
	{
		bool IsPurchased();

		string GetToken();

		string GetCurrency();

		bool IsActive();

		string GetDescription();

		IInGameProductType GetType();

		double GetPrice();

		string GetFormattedPrice();

		Errors Purchase(IPurchaseResultHandler _eventHandler);
	}
}
