/// <summary>
/// The direction of a currency transaction: studs deposited into the LEGO currency, or currency withdrawn as studs.
/// </summary>
public enum TransactionType
{
    Deposit,
    Withdraw,
}
