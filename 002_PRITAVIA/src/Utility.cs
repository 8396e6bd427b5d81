/*
 * Defines enums passed by value across native calls; members count up from zero in declaration
 * order, so reordering them changes which native codes they match.
 */
namespace PRITAVIA
{
	/**
	 * The language independent type of error
	 */
	public enum Errors
	{
		Success = 0,
		ParametersError,
		UnfulfilledPurchase,
		ProductNotActive,
		UnknownProduct,         
		PurchaseError,          
		PurchaseCancelled,      
		PurchaseAlreadyOngoing, 
		ProductAlreadyPurchased,
		NotSupported,
		InternalError,
	}


	public enum InputDeviceType
	{
		Remote = 0,
		Gamepad,
		KeyboardAndMouse,
		Unknown,
		Smartphone,
	}

	public enum IInGameProductType
	{
		Durable = 0,
		Consumable,
	}
}
