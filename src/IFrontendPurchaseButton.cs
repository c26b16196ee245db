/// <summary>
/// A purchase button that can be told which Frontend.PaymentMethod to use.
/// </summary>
public interface IFrontendPurchaseButton
{
	void SetPaymentMethod(Frontend.PaymentMethod inPaymentMethod);
}
