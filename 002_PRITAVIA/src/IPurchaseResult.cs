/*
 * Describes one purchase outcome, with calls to report whether the purchase was fulfilled.
 */
using System;

namespace PRITAVIA
{
	public interface IPurchaseResult : IDisposable
	{
		string GetProductToken();

		void ReportFulfillmentSuccess();

		Errors GetResult();

		string GetPurchaseTime();

		void ReportFulfillmentFailure(string _reason);
	}
}
