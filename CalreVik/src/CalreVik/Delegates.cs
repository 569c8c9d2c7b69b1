// --------------------------------------------------------------------------------------------------------------------
// Some delegates using in application
// </summary>
// --------------------------------------------------------------------------------------------------------------------

public delegate void RecievedBalanceHandler(string money);
/// <summary>
/// This delegate and the ones next to it sit in the global namespace, outside CalreVik, so any file
/// can use them without a using directive.
/// </summary>
public delegate void CountryChangedHandler();
/// <summary>
/// Full type names are needed because this part is outside any namespace and no using directive
/// applies to it.
/// </summary>
public delegate void RecivedPurchasesHandler(System.Collections.Generic.List<CalreVik.PurchasableItem> items);
public delegate void RecivedSIDHandler(string SID);
public delegate void SetupedRedirectHandler ();
public delegate void ProductPurchasedHandler();

namespace CalreVik
{
    using System.Collections.Generic;

    /// <summary>
    /// These three are inside CalreVik, so code in other namespaces needs that namespace in scope
    /// to name them.
    /// </summary>
    public delegate void CalledHandler();
    public delegate void PurchaseSuccesfullHandler();
    public delegate void ShowShopHandler();
}
